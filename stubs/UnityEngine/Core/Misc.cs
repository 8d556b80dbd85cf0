// Stand-in for UnityEngine Debug, Application, Input, KeyCode, Resources, LayerMask and the script attributes (Unity engine API).
using System;
using System.Linq;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message, Object context = null) => Console.Out.WriteLine(message);

    /// <summary>
    /// LogError writes to standard output with an "Error: " prefix, not to Unity's console as an
    /// error, and the context is ignored.
    /// </summary>
    public static void LogError(object message, Object context = null) => Console.Out.WriteLine("Error: " + message);
}

public enum RuntimePlatform
{
    OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
}

public static class Application
{
    public static int targetFrameRate = -1;

    /// <summary>
    /// The platform is fixed to LinuxPlayer and isEditor to false on any host, where Unity reports
    /// the real runtime.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

    public static bool isEditor => false;

    public static bool isPlaying => true;

    public static void Quit() => Host.quit = true;
}

public enum SendMessageOptions
{
    RequireReceiver = 0, DontRequireReceiver = 1
}

public enum KeyCode
{
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
    Mouse0 = 323, Mouse1 = 324
}

public static class Input
{
    public static bool GetKey(KeyCode key) => Host.keysDown.Contains(key);

    /// <summary>
    /// GetKeyDown stays true for as long as the key is held, the same as GetKey, whereas Unity
    /// reports it only in the frame the key went down.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);

    public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float v) ? v : 0f;
}

public static class Resources
{
    public static Object Load(string path) => Host.assets.FirstOrDefault(a => a.Item1 == path).Item2;

    public static T Load<T>(string path) where T : Object
    {
        Object o = Load(path);
        return o as T ?? (o as GameObject)?.GetComponent<T>();
    }

    public static Object[] LoadAll(string path, Type systemTypeInstance) => Host.assets.Where(a => (path == "" || a.Item1 == path || a.Item1.StartsWith(path + "/")) && systemTypeInstance.IsInstanceOfType(a.Item2)).Select(a => a.Item2).ToArray();

    public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
}

public struct LayerMask
{
    int mask;

    public int value { get => mask; set => mask = value; }

    public static implicit operator int(LayerMask m) => m.mask;

    public static implicit operator LayerMask(int i)
    {
        return new LayerMask { mask = i };
    }

    public static int NameToLayer(string layerName) => Host.layers.TryGetValue(layerName, out int l) ? l : -1;
}

public class PropertyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

public sealed class HideInInspector : Attribute
{
}

public class HeaderAttribute : PropertyAttribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class TooltipAttribute : PropertyAttribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

public class RangeAttribute : PropertyAttribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class SpaceAttribute : PropertyAttribute
{
    public SpaceAttribute(float height = 8f)
    {
    }
}

public class TextAreaAttribute : PropertyAttribute
{
    public TextAreaAttribute(int minLines = 3, int maxLines = 3)
    {
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;

    public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
    {
        m_Type0 = requiredComponent;
        m_Type1 = requiredComponent2;
        m_Type2 = requiredComponent3;
    }
}

public sealed class ExecuteInEditMode : Attribute
{
}

public sealed class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName)
    {
    }
}

public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName { get; set; }

    public string menuName { get; set; }

    public int order { get; set; }
}
