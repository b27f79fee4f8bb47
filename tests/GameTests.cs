using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh, as the example does, with its saved progress in a new
/// temporary file and a fixed random seed.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.filePath = Path.GetTempFileName();
        Random.InitState(7);
        Program.Boot();
    }

    [Fact]
    public void ExpLevelsUpAtLevelTimesTenOneLevelPerAssignment()
    {
        Prefs.Exp = 35;
        Assert.Equal(2, Prefs.Level);
        Assert.Equal(25, Prefs.Exp);
    }
}
