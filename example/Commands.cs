// The host's typed commands: each line steps frames, holds input, delivers a UI, mouse, physics, gesture or drag event,
// or prints a member of a component.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Commands
{
    public static void Run(string line)
    {
        // Each token is a double-quoted run or a run of non-space characters, quotes trimmed off:
        // call "Level 3" Grow 2 gives call, Level 3, Grow and 2.
        string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray(); // "Level 3": a name with a space
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            Execute(w);
        }
        catch (Exception e)
        {
            // A failure is printed and the input loop goes on; the inner exception comes first
            // because reflection calls such as PropertyInfo.GetValue wrap the thrown one in a
            // TargetInvocationException.
            Console.WriteLine("error: " + line + ": " + (e.InnerException ?? e).Message);
        }
    }

    static void Execute(string[] w)
    {
        // Arguments are read by position without a length check, so a missing one throws
        // IndexOutOfRangeException, which Run prints like any other error.
        switch (w[0])
        {
            case "frames":
                Host.Step(int.Parse(w[1]));
                break;
            case "key":
                // Each further word must be a KeyCode name spelled as in the enum, as in key Space
                // LeftArrow; an unknown name throws.
                Host.PressKeys(w.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray());
                break;
            case "axis":
                Host.SetAxis(w[1], Number(w[2]));
                break;
            case "call":
                // Words after the method name are rejoined with single spaces and typed by
                // Argument: call Player Heal 5 passes the int 5, and call Sign Say hi there passes
                // the string "hi there".
                if (w.Length > 3)
                {
                    Object(w[1]).SendMessage(w[2], Argument(string.Join(" ", w.Skip(3))));
                }
                else
                {
                    Object(w[1]).SendMessage(w[2]);
                }
                break;
            case "click":
                var button = Object(w[1]).GetComponent<UnityEngine.UI.Button>();
                if (button != null)
                {
                    button.OnPointerClick(new PointerEventData(null));
                }
                else
                {
                    Object(w[1]).SendMessage("OnMouseUpAsButton");
                }
                break;
            case "hover":
                // One Enter and then one Over message are sent; objects without these handlers are
                // skipped instead of raising an error.
                Object(w[1]).SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
                Object(w[1]).SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
                break;
            case "unhover":
                Object(w[1]).SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                break;
            case "touch":
                GameObject a = Object(w[1]);
                Collider2D self = a.GetComponentInChildren<Collider2D>();
                // The collision is built only when the first object has a Collider2D, and only
                // then is the second object looked up for it; the trigger message goes out before
                // the collision message.
                Collision2D collision = self != null ? new Collision2D(self, Object(w[2]).GetComponentInChildren<Collider2D>()) : null;
                Contact(w, "OnTriggerEnter2D");
                if (a != null && collision != null)
                {
                    a.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
                }
                break;
            case "stay":
                Contact(w, "OnTriggerStay2D");
                break;
            case "leave":
                Contact(w, "OnTriggerExit2D");
                break;
            case "gesture":
                DigitalRubyShared.FingersScript.Instance.EndGesture(w[1]);
                break;
            case "drag":
                Drag(Object(w[1]), new Vector2(Number(w[2]), Number(w[3])));
                break;
            case "get":
                Console.WriteLine(w[1] + "." + w[2] + "." + w[3] + " = " + Show(Get(w[1], w[2], w[3])));
                break;
            case "load":
                Host.LoadScene(w[1]);
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static void Contact(string[] w, string message)
    {
        // The first object receives the second object's first Collider2D in its hierarchy as the
        // argument.
        Object(w[1]).SendMessage(message, Object(w[2]).GetComponentInChildren<Collider2D>(), SendMessageOptions.DontRequireReceiver);
    }

    static void Drag(GameObject target, Vector2 delta)
    {
        // One begin, drag and end pass over the target's own components, not its children: on an
        // 800 by 600 screen with delta (100, 0), begin sees (400, 300) and drag and end see (500,
        // 300).
        var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var data = new PointerEventData(null) { position = start };
        foreach (var h in target.GetComponents<IBeginDragHandler>())
        {
            h.OnBeginDrag(data);
        }
        data.position = start + delta;
        data.delta = delta;
        foreach (var h in target.GetComponents<IDragHandler>())
        {
            h.OnDrag(data);
        }
        foreach (var h in target.GetComponents<IEndDragHandler>())
        {
            h.OnEndDrag(data);
        }
    }

    public static object Get(string objectName, string componentName, string memberPath)
    {
        GameObject go = Object(objectName);
        // The name GameObject selects the object itself; any other name picks the first component
        // whose type's short name matches exactly.
        object value = componentName == "GameObject" ? go : (object)go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == componentName);
        if (value == null)
        {
            throw new ArgumentException("no component " + componentName + " on " + objectName);
        }
        // Each dotted step, as in transform.position.x, reads a field, or failing that a property,
        // of the current value's runtime type; a null midway throws on the next step.
        foreach (string member in memberPath.Split('.'))
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            Type type = value.GetType();
            FieldInfo field = type.GetField(member, flags);
            PropertyInfo property = field == null ? type.GetProperty(member, flags) : null;
            if (field == null && property == null)
            {
                throw new ArgumentException("no member " + member + " on " + type.Name);
            }
            value = field != null ? field.GetValue(value) : property.GetValue(value);
        }
        return value;
    }

    static string Show(object value)
    {
        if (value is float f)
        {
            // At most three decimals in the invariant culture: 1.23456 gives 1.235 and 2 gives 2.
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        }
        if (value is UnityEngine.Object o)
        {
            // A destroyed Unity object compares equal to null through Unity's overloaded ==, so it
            // prints null rather than its name.
            return o == null ? "null" : o.name;
        }
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
        }
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static GameObject Object(string name)
    {
        return Host.Find(name) ?? throw new ArgumentException("no object " + name);
    }

    static object Argument(string text)
    {
        // Tried in the order int, float, bool, then plain text: 5 gives the int 5, 1.5 a float,
        // 1e3 the float 1000, True a bool.
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
        {
            return i;
        }
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            return f;
        }
        if (bool.TryParse(text, out bool b))
        {
            return b;
        }
        return text;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
