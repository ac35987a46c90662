using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root for json/sceneData, indexed by Level.SceneID.
/// </summary>
public class SceneData
{
    public List<MyScene> SceneDatas;
}
