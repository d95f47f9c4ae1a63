// Stand-in for the rest of UnityEngine.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum LogType { Error, Warning, Log, Exception }
public enum KeyCode { E }

public static class Application
{
    public static Action<string, string, LogType> logMessageReceived = (message, stackTrace, type) => Console.WriteLine(message);
}

public static class Debug
{
    public static void Log(object message) => Write(message, LogType.Log);
    public static void LogWarning(object message) => Write(message, LogType.Warning);
    public static void LogError(object message) => Write(message, LogType.Error);
    static void Write(object message, LogType type) => Application.logMessageReceived($"{message}", "", type);
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static HashSet<KeyCode> down = new();
    public static float GetAxisRaw(string axis) => axes.GetValueOrDefault(axis);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

/// <summary>
/// deltaTime is fixed at 0.02 here, while Unity measures it every frame; fixedDeltaTime matches
/// Unity's default.
/// </summary>
public static class Time { public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f; }

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    public static Vector2 insideUnitCircle => Direction(random.NextSingle() * 2 * MathF.PI) * MathF.Sqrt(random.NextSingle());
    static Vector2 Direction(float angle) => new(MathF.Cos(angle), MathF.Sin(angle));
}

public record struct Vector2(float x, float y)
{
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
}

/// <summary>
/// identity is the all-zero default here, while Unity's identity is (0, 0, 0, 1).
/// </summary>
public struct Quaternion { public static Quaternion identity => default; }

public class Sprite : Object { }
public class SpriteRenderer : Component { public Sprite sprite; }

public class Animator : Component
{
    Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;
    /// <summary>
    /// Moves the transform at once; Unity applies MovePosition during the next physics update.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
}

public class Collider2D : Component
{
    public float radius = 0.25f;
    public bool isTrigger;
    public HashSet<Collider2D> touching = new();
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class TextAreaAttribute : Attribute { }
public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
