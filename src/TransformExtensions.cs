/*
 * Each helper reads a Transform's position, local position or Euler angles, changes one component
 * and writes it back, because the Vector3 a property returns is a copy whose fields can't be set
 * in place.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetLocalPositionX(this Transform t, float x)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        t.localPosition = p;
    }

    public static void SetLocalPositionZ(this Transform t, float z)
    {
        Vector3 p = t.localPosition;
        p.z = z;
        t.localPosition = p;
    }

    public static void SetTransformPosZ(this Transform t, float z)
    {
        Vector3 p = t.position;
        p.z = z;
        t.position = p;
    }

    public static void AddTransformPosZ(this Transform t, float dz)
    {
        Vector3 p = t.position;
        p.z += dz;
        t.position = p;
    }

    public static void SetTransformEulerZ(this Transform t, float z)
    {
        Vector3 e = t.eulerAngles;
        e.z = z;
        t.eulerAngles = e;
    }
}
