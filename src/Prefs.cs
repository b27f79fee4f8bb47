/*
 * Wraps persisted player stats and settings as static properties backed by PlayerPrefs keys, so
 * every read and write goes straight to PlayerPrefs. Coin, BestScore and UnlockModelImfor are
 * plain static auto-properties held only in memory. Exp's setter levels up by comparing against
 * Level, so the two are coupled.
 */
using UnityEngine;

public static class Prefs
{
    public static int Coin { get; set; }

    public static int BestScore { get; set; }

    public static int PlayerModelIndex
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerModelIndex", 0);
        }

        set
        {
            PlayerPrefs.SetInt("PlayerModelIndex", value);
        }
    }

    public static int Exp
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerExp",0);
        }

        set
        {
            // The threshold is Level*10, and at most one level is gained per set. With Level 2, a
            // stored 15 plus 6 gives 21, which stores 1 and sets Level 3. With Level 1, a value of
            // 35 stores 25 and sets Level 2.
            if(value >= (Level*10))
            {
                value -= (Level * 10);
                Level ++;
            }

            PlayerPrefs.SetInt("PlayerExp",value);
        }
    }

    public static int Level
    {
        get
        {
            // Defaults to 1, which makes the first level-up threshold 10 exp.
            return PlayerPrefs.GetInt("PlayerLevel",1);
        }

        set
        {
            PlayerPrefs.SetInt("PlayerLevel",value);
        }
    }

    public static int GameCount
    {
        get
        {
            return PlayerPrefs.GetInt("GameCount",0);
        }

        set
        {
            PlayerPrefs.SetInt("GameCount",value);
        }
    }

    public static int WinCount
    {
        get
        {
            return PlayerPrefs.GetInt("WinCount",0);
        }

        set
        {
            PlayerPrefs.SetInt("WinCount",value);
        }
    }

    public static int KillNumber
    {
        get
        {
            return PlayerPrefs.GetInt("KillNumber",0);
        }

        set
        {
            PlayerPrefs.SetInt("KillNumber",value);
        }
    }

    public static int ReviveCount
    {
        get
        {
            return PlayerPrefs.GetInt("ReviveCount",0);
        }

        set
        {
            PlayerPrefs.SetInt("ReviveCount",value);
        }
    }

    public static string PlayerName
    {
        get
        {
            return PlayerPrefs.GetString("PlayerName","Player");
        }

        set
        {
            PlayerPrefs.SetString("PlayerName",value);
        }
    }

    public static string UnlockModelImfor { get; set; }
    
    public static bool SoundOn
    {
        get
        {
            // Stored as 1 or 0, and a missing key counts as on.
            return PlayerPrefs.GetInt("SoundOn", 1) == 1;
        }
        
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("SoundOn", 1);
            }
            else
            {
                PlayerPrefs.SetInt("SoundOn", 0);
            }
        }
    }
}
