using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root for json/sceneData, indexed by Level.SceneID.
/// </summary>
public class SceneData
{
    public List<MyScene> SceneDatas;
}

/// <summary>
/// One scene of json/sceneData: its prefab name, the brick layout of each platform and where the
/// figures start.
/// </summary>
[System.Serializable]
public class MyScene
{
    public string Name;
    public List<BrickMatrix> PosMatrix;
    public float PlayerSpace;
    public Vector2 PlayerPos;
    public int PlayerNum;
}

/// <summary>
/// Brick grid of one platform, named after its BrickPlan object; a catapult platform has no grid
/// and gives the landing points of its jumps instead.
/// </summary>
[System.Serializable]
public class BrickMatrix
{
    public string name;
    public int x;
    public int y;
    public float Spacing;
    public int IsCatapult;      // 0/1
    public List<Vector3> CatapultPath;
}
