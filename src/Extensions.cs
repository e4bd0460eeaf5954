using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Only y is kept: (10, 45, 5) gives (0, 45, 0).
    /// </summary>
    public static Vector3 Y(this Vector3 vector)
    {
        return new Vector3(0, vector.y, 0);
    }

    /// <summary>
    /// x is zeroed: (10, 45, 5) gives (0, 45, 5).
    /// </summary>
    public static Vector3 YZ(this Vector3 vector)
    {
        return new Vector3(0, vector.y, vector.z);
    }

    /// <summary>
    /// x and z are kept and y replaced: (1, 2, 3).XZ(7) gives (1, 7, 3).
    /// </summary>
    public static Vector3 XZ(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    /// <summary>
    /// An empty list gives default (null for references).
    /// </summary>
    public static T RandomItem<T>(this List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[Random.Range(0, list.Count)];
    }
}
