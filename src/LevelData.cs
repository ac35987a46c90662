/*
 * Holds the level table read from JSON: each Level names a scene, groups prop ids by plan name and
 * carries wall, sky box and reward settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelData
{
    public List<Level> LevelDatas;
}

/// <summary>
/// part未填的都是默认值
/// </summary>
[System.Serializable]
public class Level
{
    public int LevelID;
    public int SceneID;
    public List<PlanProp> PropDatas;
    public int IsWall;          // 0/1
    public string SkyBox;
    public int Reward;
    public Level()
    {
        PropDatas = new List<PlanProp>();
    }

    /// <summary>
    /// Returns the PropIDs list of the first PlanProp whose PlanName matches, as that same list
    /// object; with no match it returns a new empty list.
    /// </summary>
    public List<int> GetPropIDs(string planName)
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < PropDatas.Count; i++)
        {
            if (PropDatas[i].PlanName == planName)
            {
                ids = PropDatas[i].PropIDs;
                break;
            }
        }
        return ids;
    }
}

[System.Serializable]
public class PlanProp
{
    public string PlanName;
    public List<int> PropIDs;
}
