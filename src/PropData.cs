/*
 * Holds the prop table read from JSON and each prop's placement data: fixed positions with an
 * angle, or an x/z rectangle with random counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropData
{
    public List<Prop> PropDatas;

    public PropData() 
    {
        PropDatas = new List<Prop>();
    }

    /// <summary>
    /// Treats each id as a position in PropDatas, not as a PropID match; ids at or past Count are
    /// skipped and repeated ids are added again. For ids [0, 5] with three props, only PropDatas[0]
    /// is returned.
    /// </summary>
    public List<Prop> GetProps(List<int> ids)
    {
        List<Prop> props = new List<Prop>();
        for (int i = 0; i < ids.Count; i++)
        {
            if (ids[i] < PropDatas.Count)
            {
                props.Add(PropDatas[ids[i]]);
            }
        }
        return props;
    }
}

[System.Serializable]
public class Prop 
{
    public int PropID;
    public int ModelID;
    public string Type;
    public List<FixData> FixDatas;
    public int RandTime;
    public int RandLimit;
    public PropScope RandScope;
    public string explain;

    public Prop() 
    {
        FixDatas = new List<FixData>();
    }
}

[System.Serializable]
public class FixData
{
    public float x;
    public float y;
    public float z;
    public float angle;

    public Vector3 GetPos()
    {
        return new Vector3(x, y, z);
    }
}

[System.Serializable]
public class PropScope
{
    public float xMin;
    public float xMax;
    public float zMin;
    public float zMax;
}
