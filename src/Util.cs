/*
 * Static helpers that turn a heading into a ground-plane force and find the smaller angle between
 * two headings.
 */
using UnityEngine;

public class Util
{
    /// <summary>
    /// 根据角度和大小获得力
    /// </summary>
    /// angle 角度
    /// force 大小
    /// return 力
    public static Vector3 GetForceByAngles(float angles = 0, float force = 0)
    {
        float rad = angles * Mathf.Deg2Rad;
        // Angle 0 points along +z and 90 along +x; for example, 90° with force 5 gives roughly (5,
        // 0, 0).
        float x = force * Mathf.Sin(rad);
        float z = force * Mathf.Cos(rad);

        return new Vector3(x, 0, z);
    }

    public static float GetMinAngleByAngles(float angleA, float angleB)
    {
        float difference = Mathf.Abs(angleA - angleB);
        // For example, 350 and 10 differ by 340, so the result is 20.
        if (difference > 180)
        {
            return 360 - difference;
        }
        return difference;
    }

}
