/*
 * Supplies random names by drawing without replacement. The constructor fills nameList with 106
 * entries. Each GetRandomName call picks one entry at random and removes it, so the list shrinks
 * by one per call. Because the class is a Singleton, callers reach it through NameList.Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameList : Singleton<NameList>
{
    public List<string> nameList;

    public string GetRandomName()
    {
        // Random.Range with int arguments excludes the upper bound, so index runs from 0 to
        // Count-1. On an empty list it returns 0, and the indexing below throws
        // ArgumentOutOfRangeException.
        int index = Random.Range(0, nameList.Count);

        // This local variable hides the inherited Object.name inside the method.
        string name = nameList[index];

        // Remove deletes the first entry equal to the string, which for a duplicated name may sit
        // before index. Either way one copy goes and the count drops by one.
        nameList.Remove(nameList[index]);

        return name;
    }

    /// <summary>
    /// Runs when Unity creates the component. Since nameList is public and serialized, any list
    /// saved on the component in a scene or prefab replaces these values when it is deserialized.
    /// </summary>
    public NameList()
    {
        nameList = new List<string>();
        nameList.Add("Aaron");
        nameList.Add("Abel");
        nameList.Add("Abraham");
        nameList.Add("Alva");
        nameList.Add("Alan");
        nameList.Add("Anthony");
        nameList.Add("Ben");
        nameList.Add("Benjamin");
        nameList.Add("Billy");
        nameList.Add("Brandon");
        nameList.Add("Brent");
        nameList.Add("Caleb");
        nameList.Add("Carlos");
        nameList.Add("Cecil");
        nameList.Add("Chris");
        nameList.Add("Cosmo");
        nameList.Add("David");
        nameList.Add("Douglas");
        nameList.Add("Eddie");
        nameList.Add("Edison");
        nameList.Add("Edmund");
        nameList.Add("Elvis");
        nameList.Add("Abbott");
        nameList.Add("Adair");
        nameList.Add("Adam");
        nameList.Add("Addison");
        nameList.Add("Adrian");
        nameList.Add("Ahern");
        // This is the second "Alan". Together with the repeated "Cecil" and "Edmund", three names
        // can be drawn twice, leaving 103 distinct names.
        nameList.Add("Alan");
        nameList.Add("Albert");
        nameList.Add("Baird");
        nameList.Add("Baldwin");
        nameList.Add("Bancroft");
        nameList.Add("Bard");
        nameList.Add("Barlow");
        nameList.Add("Barnett");
        nameList.Add("Baron");
        nameList.Add("Barret");
        nameList.Add("Barry");
        nameList.Add("Caesar");
        nameList.Add("Calvin");
        nameList.Add("Carey");
        nameList.Add("Carl");
        nameList.Add("Carr");
        nameList.Add("Carter");
        nameList.Add("Cash");
        nameList.Add("Cecil");
        nameList.Add("Cedric");
        nameList.Add("Duke");
        nameList.Add("Duncan");
        nameList.Add("Dunn");
        nameList.Add("Dwight");
        nameList.Add("Dylan");
        nameList.Add("Edmund");
        nameList.Add("Eli");
        nameList.Add("Ellis");
        nameList.Add("Emmanuel");
        nameList.Add("Ernest");
        nameList.Add("Fabian");
        nameList.Add("Felix");
        nameList.Add("Ferdinand");
        nameList.Add("Fitch");
        nameList.Add("Gabriel");
        nameList.Add("Gale");
        nameList.Add("Gary");
        nameList.Add("Gavin");
        nameList.Add("Hale");
        nameList.Add("Haley");
        nameList.Add("Hamiltion");
        nameList.Add("Hardy");
        nameList.Add("Harlan");
        nameList.Add("Ian");
        nameList.Add("Ingemar");
        nameList.Add("Ingram");
        nameList.Add("Ira");
        nameList.Add("Jerry");
        nameList.Add("Jesse");
        nameList.Add("Jim");
        nameList.Add("Jo");
        nameList.Add("John");
        nameList.Add("Kevin");
        nameList.Add("Kim");
        nameList.Add("King");
        nameList.Add("Kirk");
        nameList.Add("Kyle");
        nameList.Add("Les");
        nameList.Add("Lester");
        nameList.Add("Levi");
        nameList.Add("Lewis");
        nameList.Add("Lionel");
        nameList.Add("Lou");
        nameList.Add("Louis");
        nameList.Add("Mage");
        nameList.Add("Malcolm");
        nameList.Add("Mandel");
        nameList.Add("Nat");
        nameList.Add("Nathan");
        nameList.Add("Nathaniel");
        nameList.Add("Neil");
        nameList.Add("Nelson");
        nameList.Add("Ogden");
        nameList.Add("Oliver");
        nameList.Add("Omar");
        nameList.Add("Orville");
        nameList.Add("Osborn");
        nameList.Add("OscarZ");
    }
}
