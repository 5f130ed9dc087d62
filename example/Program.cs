// The example host: starts the game over the engine stand-in and reads the player's commands from
// standard input, one a line, running frames and printing what happens (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        // This must run before the loop: the first scene's objects exist only after it, and the
        // commands look objects up by name.
        SceneTable.Start();
        // Listeners the screens that are not part of this game would have.
        XmlParser.GetInstance().mParsingEvent += PrintXml;
        XmlParser.GetInstance().mParsingFailed += delegate { EngineHost.Print("xml: failed"); };
        XmlParser.GetInstanceForXmlLocalization().mParsingEvent += PrintXml;
        XmlParser.GetInstanceForXmlLocalization().mParsingFailed += delegate { EngineHost.Print("xml: failed"); };
        CountryListHandler.GetInstance()._mEventCountryList += delegate (string aName) { EngineHost.Print("country: " + aName); };
        string line;
        // HasQuit is checked before each read, so a quit stops reading at once; end of input
        // (null) also ends the loop.
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // Removing first and then adding leaves PrintGameOver subscribed exactly once, whether
            // or not it was still subscribed, so each game-over event prints one line.
            GameOverHandler._mHandleGameEvent -= PrintGameOver;
            GameOverHandler._mHandleGameEvent += PrintGameOver;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Methods called through reflection throw wrapped in TargetInvocationException, so
                // this prints the game's own message. A failed command only prints, and reading
                // goes on.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        return 0;
    }

    private static void PrintXml(ArrayList aTags, ArrayList aValues)
    {
        // Tags and values pair by position, and the count comes from aTags.
        for (int i = 0; i < aTags.Count; i++)
        {
            EngineHost.Print("xml: " + aTags[i] + " = " + aValues[i]);
        }
    }

    private static void PrintGameOver(GameOverHandler.EGameOverEvents aEvent)
    {
        EngineHost.Print("game over dialog: " + aEvent);
    }

    private static GameObject Object(string aName)
    {
        GameObject found = EngineHost.FindAny(aName);
        if (found == null)
        {
            // This exception ends the command with an error line. Inside Arguments it is not
            // caught, so a missing object does not move on to the next overload.
            throw new ArgumentException("no object " + aName);
        }
        return found;
    }

    /// <summary>Carries out one command line, as read from standard input.</summary>
    public static void Run(string aLine)
    {
        // At most three parts, and the third keeps its spaces. For "type Name hello world", words
        // is {type, Name, "hello world"} and rest is "Name hello world".
        string[] words = aLine.Split(new[] { ' ' }, 3);
        string rest = aLine.Length > words[0].Length ? aLine.Substring(words[0].Length + 1) : string.Empty;
        switch (words[0])
        {
            // wait, back and show return early, so no extra frame runs after them. Every other
            // command is followed by exactly one RunFrame so that its effect is processed.
            case "wait":
                EngineHost.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "back":
                EngineHost.PressBack();
                return;
            case "mouse":
                // Two numbers are needed; with one, words[2] is out of range and the error is
                // printed.
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                break;
            case "pick":
                com.unity3d.player.UnityPlayer.AnswerChooser(rest);
                break;
            case "load":
                SceneManager.LoadScene(rest);
                break;
            case "type":
                // With no text given the field is set to empty, which a Slider cannot parse.
                Type(Object(words[1]), words.Length > 2 ? words[2] : string.Empty);
                break;
            case "show":
                Show(Object(rest));
                return;
            default:
                Call(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
                break;
        }
        EngineHost.RunFrame();
    }

    private static void Type(GameObject aObject, string aText)
    {
        InputField field;
        if (aObject.TryGetComponent(out field))
        {
            field.text = aText;
        }
        else
        {
            aObject.GetComponent<Slider>().value = float.Parse(aText, CultureInfo.InvariantCulture);
        }
    }

    private static void Show(GameObject aObject)
    {
        Text text;
        InputField field;
        // An InputField's text wins over a Text. With neither, shown stays null and the ": " part
        // is left out, unless a picture is added below.
        string shown = aObject.TryGetComponent(out field) ? field.text : (aObject.TryGetComponent(out text) ? text.text : null);
        Image image;
        if (aObject.TryGetComponent(out image) && image.sprite != null)
        {
            shown += " [picture " + image.sprite.texture.name + "]";
        }
        // Every object shown needs a RectTransform.
        Console.WriteLine(aObject.name + (aObject.activeInHierarchy ? " active" : " inactive") + (shown == null ? string.Empty : ": " + shown)
            + " at " + aObject.GetComponent<RectTransform>().anchoredPosition);
    }

    /// <summary>
    /// A public method of a script on that object, as its button or touch event calls it, else of the
    /// object itself (as a button wired in the editor calls SetActive); where no object has that
    /// name, of the class of that name (static, its GetInstance(), or a new one).
    /// </summary>
    private static void Call(string aTarget, string aMethod, string aArgs)
    {
        GameObject gameObject = EngineHost.FindAny(aTarget);
        object target = null;
        MethodInfo[] methods;
        if (gameObject != null)
        {
            // This takes the first script in component order that has a public method of that
            // name. If none has one, the call goes to the GameObject itself, so "Panel SetActive
            // false" hides Panel.
            MonoBehaviour script = gameObject.GetComponents<MonoBehaviour>().FirstOrDefault(delegate (MonoBehaviour s) { return s.GetType().GetMethods().Any(delegate (MethodInfo m) { return m.Name == aMethod; }); });
            target = script != null ? (object)script : gameObject;
            methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
        }
        else
        {
            // The class is searched only in the game's assembly, by its full name.
            System.Type type = typeof(GamePlayHandler).Assembly.GetType(aTarget);
            if (type == null)
            {
                throw new ArgumentException("no object or class " + aTarget);
            }
            methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            MethodInfo getInstance = type.GetMethod("GetInstance", BindingFlags.Public | BindingFlags.Static);
            // Abstract and static classes get no target, so only their static methods can be
            // called.
            if (!type.IsAbstract)
            {
                target = getInstance != null ? getInstance.Invoke(null, null) : Activator.CreateInstance(type);
            }
        }
        // Overloads with more parameters are tried first. With Foo(string) and Foo(string, int),
        // "a 3" calls the second; "a" alone is too short for it and goes to the first.
        foreach (MethodInfo method in methods.Where(delegate (MethodInfo m) { return m.Name == aMethod; }).OrderByDescending(delegate (MethodInfo m) { return m.GetParameters().Length; }))
        {
            object[] args = Arguments(method.GetParameters(), aArgs);
            if (args != null)
            {
                object result = method.Invoke(method.IsStatic ? null : target, args);
                if (method.ReturnType != typeof(void))
                {
                    // Collections print their items joined by ", ". Strings are excluded because
                    // they too are IEnumerable.
                    Console.WriteLine("= " + (result is IEnumerable && !(result is string) ? string.Join(", ", ((IEnumerable)result).Cast<object>()) : result));
                }
                return;
            }
        }
        // This is also reached when no method has that name at all.
        throw new ArgumentException("no " + aMethod + " that takes: " + aArgs);
    }

    /// <summary>The words as the parameters' values (the last takes the rest); null when they do not fit.</summary>
    private static object[] Arguments(ParameterInfo[] aParameters, string aArgs)
    {
        // The split count is the parameter count, so the last parameter takes the rest. For (int,
        // string), "3 red car" gives {"3", "red car"}. A method with no parameters accepts any
        // trailing words and ignores them.
        string[] words = string.IsNullOrEmpty(aArgs) ? new string[0] : aArgs.Split(new[] { ' ' }, Math.Max(1, aParameters.Length));
        if (words.Length < aParameters.Length)
        {
            return null;
        }
        object[] args = new object[aParameters.Length];
        for (int i = 0; i < args.Length; i++)
        {
            System.Type type = aParameters[i].ParameterType;
            string word = words[i];
            try
            {
                if (type == typeof(string))
                {
                    args[i] = word;
                }
                else if (type == typeof(GameObject))
                {
                    args[i] = Object(word);
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    // The component is found on the named object by the type's simple name.
                    args[i] = Object(word).GetComponent(type.Name);
                }
                else
                {
                    // Invariant culture makes "2.5" parse the same everywhere. Only a
                    // FormatException means the words do not fit; other errors, such as an
                    // OverflowException, escape to Main.
                    args[i] = Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
                return null;
            }
        }
        return args;
    }
}
