using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: what the Unity player does for the game. It loads the level named by the argument
/// (default BC1), then runs one command a line from standard input, each with at least one frame,
/// and saves PlayerPrefs at the end of input.
/// </summary>
public static class Program
{
    const string Commands = "commands: down X Y | move X Y | up | click NAME | call NAME COMPONENT METHOD [ARG] | add NAME COMPONENT [field=value...] | wait SECONDS | show";

    public static void Main(string[] args)
    {
        Level.Open(args.Length > 0 ? args[0] : "BC1");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            Engine.RunFrame();
        }
        PlayerPrefs.Save();
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "down":
                Input.Press(Number(words[1]), Number(words[2]));
                break;
            case "move":
                Input.Move(Number(words[1]), Number(words[2]));
                break;
            case "up":
                Input.Release();
                break;
            case "click":
                // Only an active, interactable button can be pressed.
                Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button != null && button.interactable)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Console.WriteLine(words[1] + " is not an active, interactable button");
                }
                break;
            case "call":
                // A public method or property setter, as a button's wired call would run it.
                Component component = Find(words[1]).GetComponent(ComponentType(words[2]));
                MethodInfo method = component?.GetType().GetMethod(words[3]) ?? throw new ArgumentException(words[1] + " has no " + words[2] + " with a public " + words[3]);
                method.Invoke(component, words.Length > 4 ? new[] { Value(words[4], method.GetParameters()[0].ParameterType) } : null);
                break;
            case "add":
                // The editor's part: a component on a new or found object, public fields set.
                GameObject target = GameObject.Find(words[1]) ?? new GameObject(words[1]);
                Component added = target.AddComponent(ComponentType(words[2]));
                foreach (string[] pair in words.Skip(3).Select(w => w.Split('=', 2)))
                {
                    FieldInfo field = added.GetType().GetField(pair[0]);
                    field.SetValue(added, Value(pair[1], field.FieldType));
                }
                break;
            case "wait":
                for (int i = 1; i < Math.Round(Number(words[1]) * 60); i++)
                {
                    Engine.RunFrame();
                }
                break;
            case "show":
                // After a frame, so that labels follow the last command's destroys.
                Engine.RunFrame();
                Show();
                break;
            default:
                Console.WriteLine(Commands);
                break;
        }
    }

    // Each active object with its position and the state of its Text, Image, Button and
    // LineRenderer, then the GUI labels, the time scale and the scene.
    static void Show()
    {
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string line = o.name + " " + o.transform.position;
            Text text = o.GetComponent<Text>();
            if (text != null)
            {
                line += " text \"" + text.text + "\" " + text.color + (text.enabled ? "" : " hidden");
            }
            Image image = o.GetComponent<Image>();
            if (image != null)
            {
                line += " image " + image.sprite + " " + image.color;
            }
            Button button = o.GetComponent<Button>();
            if (button != null)
            {
                line += button.interactable ? " interactable" : " not interactable";
            }
            LineRenderer renderer = o.GetComponent<LineRenderer>();
            if (renderer != null)
            {
                line += " line of " + renderer.positionCount + " points" + (renderer.enabled ? "" : ", hidden");
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("GUI: " + string.Join(" ", GUI.labels));
        Console.WriteLine("time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ", scene " + SceneManager.GetActiveScene().name);
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return found;
    }

    static Type ComponentType(string name)
    {
        return new[] { typeof(LevelManager).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    static object Value(string text, Type type)
    {
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
