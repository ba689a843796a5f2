// Stands in for the Unity engine's math types: only the members that the game's scripts and the stand-in use.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector3.Lerp(a, b, t);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 way = target - current;
        float length = MathF.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
        return length == 0 || length <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / length);
    }

    /// <summary>
    /// Drops z, unlike Unity, which prints all three components.
    /// </summary>
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color red => new Color(1, 0, 0);
    public static Color white => new Color(1, 1, 1);
}

public static class Mathf
{
    public const float PI = MathF.PI;

    public static float Abs(float f) => MathF.Abs(f);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
}

public struct Keyframe
{
    public float time, value;

    public Keyframe(float time, float value) => (this.time, this.value) = (time, value);
}

// Evaluated linearly between its keys, and clamped to the first and last.
public class AnimationCurve
{
    public Keyframe[] keys;

    public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

    /// <summary>
    /// Draws straight lines between keys, unlike Unity, which follows each key's tangents; there,
    /// keys made from time and value alone get flat tangents, so the values in between differ.
    /// </summary>
    public float Evaluate(float time)
    {
        for (int i = 1; i < keys.Length; i++)
        {
            if (time < keys[i].time)
            {
                Keyframe from = keys[i - 1], to = keys[i];
                return from.value + (to.value - from.value) * Math.Clamp((time - from.time) / (to.time - from.time), 0, 1);
            }
        }
        return keys[keys.Length - 1].value;
    }
}
