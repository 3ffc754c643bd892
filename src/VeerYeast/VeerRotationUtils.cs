using System.Collections.Generic;
using UnityEngine;

public static class VeerRotationUtils
{
    /// <summary>
    /// An orientation from an experience script list: four values are a quaternion (x, y, z, w),
    /// three are Euler angles in degrees (x, y, z). Null, empty or any other count gives identity.
    /// </summary>
    public static Quaternion QuaternionFromList(List<float> list)
    {
        if (list == null)
        {
            return Quaternion.identity;
        }
        if (list.Count == 4)
        {
            return new Quaternion(list[0], list[1], list[2], list[3]);
        }
        if (list.Count == 3)
        {
            return Quaternion.Euler(list[0], list[1], list[2]);
        }
        return Quaternion.identity;
    }
}
