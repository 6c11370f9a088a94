// Stand-in for the Unity engine, which cannot run here: just the members that the golf scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public record struct Vector2(float x, float y)
{
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public static class Mathf
{
    public const float PI = MathF.PI;

    public static float Atan(float f) => MathF.Atan(f);

    public static float Cos(float f) => MathF.Cos(f);

    public static float Sin(float f) => MathF.Sin(f);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Input
{
    public static Vector3 mousePosition;
    public static string[] buttonsDown = { };

    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public static class Application
{
    public static bool isQuitting;

    /// <summary>
    /// Quit only sets a flag that Player.Main checks between lines, unlike a built Unity player,
    /// which closes.
    /// </summary>
    public static void Quit() => isQuitting = true;
}

public class GameObject
{
    private readonly List<Component> components = new();
    public Transform transform = new Transform();

    /// <summary>
    /// GetComponent&lt;Transform&gt; gives null here, unlike Unity, where each GameObject's
    /// Transform is one of its components.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
}

public class Transform
{
    public Vector3 position;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

public class LineRenderer : Component
{
    public Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
}

// Orthographic, on the world's origin, 40 pixels to a unit on an 800 x 600 screen.
public class Camera
{
    public static Camera main = new Camera();

    public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3((position.x - 400) / 40, (position.y - 300) / 40, position.z);
}
