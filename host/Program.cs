/*
 * Drives the game from a console. It reads the options into Settings and Engine, defines the
 * scenes, loads scene 0 and steps frames until the boot scene has moved on. Then it reads one
 * command a line and passes it to Run. Each command that acts on the game is followed by Advance,
 * which steps the engine on game time and prints a line whenever the active scene's name differs
 * from _scene. Commands reach the game by reflection (Call, with Parse turning words into
 * arguments) or by a simulated finger on an object found by its hierarchy path (Find, Click,
 * Touch). A failing command is reported and the loop goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: defines the scenes, loads the first one, runs the player loop on the
    /// simulated clock and takes one typed command a line. What the game logs goes to stdout.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Printed to stderr when an option is unknown or has no value after it.
        /// </summary>
        const string Usage = "Host.exe [--server URL] [--game-id N] [--prefs FOLDER]";
        /// <summary>
        /// Printed for any command word the switch in Run does not know.
        /// </summary>
        const string Help =
            "call <Component>.<Method> [args]   call a public method on the active instance, as a button bound in the inspector\n" +
            "                                   (or of a public member: call PlayerDataController.Achievement.ClaimAchievement 3)\n" +
            "tap <path or name>                 tap a Button\n" +
            "hold <path or name> <seconds>      hold a finger on a Button for that much game time, then let go\n" +
            "touch <object>[, <object>...]      a finger down for a frame over UI objects, the topmost first;\n" +
            "                                   a Button among them is pressed in that frame\n" +
            "wait <seconds>                     let game time pass\n" +
            "pause <seconds>                    the game in the background that long (OnApplicationPause)\n" +
            "show                               the visible texts, with their object paths\n" +
            "scene                              the scene on screen\n" +
            "load <scene>                       open a scene as the editor does (the test scenes)\n" +
            "quit";

        // Game time run after a call or a tap, so its effects (a scene change, say) are there.
        const float Settle = 0.2f;

        /// <summary>
        /// Name of the scene last reported; it starts empty, so the first Report always prints the
        /// scene.
        /// </summary>
        static string _scene = string.Empty;

        /// <summary>
        /// Options come in pairs; the exit code is 2 on a bad option and 0 after quit or end of
        /// input.
        /// </summary>
        static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i += 2)
            {
                // A last option with nothing after it, such as a lone "--server", gets null and
                // falls to the usage error.
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--server" && value != null) Settings.ServerUrl = value;
                else if (args[i] == "--game-id" && value != null) Settings.GameId = value;
                else if (args[i] == "--prefs" && value != null) Engine.PrefsFolder = value;
                else
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
            }
            // The options are in place before any scene is defined or loaded.
            Settings.Apply();
            Scenes.Define();
            // Scene 0 is expected to be "Boot", the name the wait below watches for; the wait
            // gives up after 15 seconds.
            SceneManager.LoadScene(0);
            // The boot scene moves on by itself once the data, the save and the version check are in.
            Engine.RunUntil(() => { Report(); return _scene != "Boot"; }, 15f);
            // Lets the scene the boot moved to run its first frames before the first command.
            Advance(Settle);

            // With redirected input, the prompt is left out and each command is echoed, so the
            // output reads as a transcript.
            bool echo = Console.IsInputRedirected;
            while (true)
            {
                if (!echo) Console.Write("> ");
                string line = Console.ReadLine();
                // End of input ends the session the same way quit does.
                if (line == null) break;
                line = line.Trim();
                if (line.Length == 0) continue;
                if (echo) Console.WriteLine("> " + line);
                if (!Run(line)) break;
            }
            Engine.Quit();
            return 0;
        }

        /// <summary>
        /// Runs one command line; false on quit.
        /// </summary>
        public static bool Run(string line)
        {
            // The line was trimmed and is not empty, so words always has a first word.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // Everything after the command word with its inner spaces kept, so names with spaces
            // still work for tap, hold, touch and load.
            string rest = line.Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "call":
                        // A missing target becomes an empty string, which Call then rejects with
                        // its "no component type" error.
                        Call(words.Length > 1 ? words[1] : string.Empty, words.Skip(2).ToArray());
                        Advance(Settle);
                        break;
                    case "tap":
                        Click(Find(rest), 0f);
                        Advance(Settle);
                        break;
                    case "hold":
                        // The last space splits the name from the seconds: "hold Canvas/Cook
                        // Button 2.5" holds "Canvas/Cook Button" for 2.5 seconds.
                        int space = rest.LastIndexOf(' ');
                        if (space < 0) throw new ArgumentException("hold <path or name> <seconds>");
                        // Invariant culture, so the seconds are written as "2.5", never "2,5".
                        Click(Find(rest.Substring(0, space).Trim()), float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture));
                        Advance(Settle);
                        break;
                    case "touch":
                        // Order is kept, so the first name is the topmost object under the finger.
                        Touch(rest.Split(','));
                        Advance(Settle);
                        break;
                    case "wait":
                        // Wait is the only game-acting command with no Settle afterwards, since it
                        // already runs the time it was given.
                        Advance(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "pause":
                        // The game is told it is paused, game time runs that long, and then it is
                        // told it is back.
                        float away = float.Parse(rest, CultureInfo.InvariantCulture);
                        Engine.Pause(true);
                        Advance(away);
                        Engine.Pause(false);
                        break;
                    case "show":
                        Show();
                        break;
                    case "scene":
                        Console.WriteLine(SceneManager.GetActiveScene().name);
                        break;
                    case "load":
                        SceneManager.LoadScene(rest);
                        Advance(Settle);
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine(Help);
                        break;
                }
            }
            catch (TargetInvocationException e)
            {
                // A method invoked through reflection threw; its own exception goes to the game's
                // log instead of the reflection wrapper.
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                // Lookup and parse errors such as a bad number or an unknown button are printed,
                // and the loop continues.
                Console.WriteLine("Error: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Runs frames for that much game time, telling each scene change.
        /// </summary>
        public static void Advance(float seconds)
        {
            // The 1e-4 slack keeps float rounding from costing an extra frame; with 0 seconds, end
            // is below the current time, so no frame runs at all.
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end)
            {
                Engine.Step();
                Report();
            }
        }

        /// <summary>
        /// Prints the active scene once each time its name changes.
        /// </summary>
        static void Report()
        {
            string scene = SceneManager.GetActiveScene().name;
            if (scene == _scene) return;
            _scene = scene;
            Console.WriteLine("-- scene " + scene);
        }

        /// <summary>
        /// Finds the component type named at the start of target, then its first active instance,
        /// walks the public fields and properties named in between, and invokes the last name as a
        /// method with the parsed args.
        /// </summary>
        static void Call(string target, string[] args)
        {
            // <Component>[.<member>...].<Method>: the members are the component's public fields and properties on the way.
            Type type = typeof(PlayerDataController).Assembly.GetTypes().Concat(typeof(Object).Assembly.GetTypes())
                .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (target.StartsWith(t.Name + ".") || target.StartsWith(t.FullName + ".")));
            if (type == null) throw new ArgumentException("call <Component>.<Method> [args]: no component type in " + target);
            Object target0 = Object.FindObjectOfType(type);
            if (target0 == null) throw new ArgumentException("No active " + type.Name);
            // The rest after the type name and its dot: for the example, the path is Achievement
            // then ClaimAchievement.
            string[] path = target.Substring((target.StartsWith(type.FullName + ".") ? type.FullName : type.Name).Length + 1).Split('.');
            object owner = target0;
            string typeName = type.Name, methodName = path.Last();
            foreach (string name in path.Take(path.Length - 1))
            {
                // Each step looks on the runtime type of the value reached so far, so a member
                // declared only on a subclass is still found.
                MemberInfo member = owner.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
                if (member == null) throw new ArgumentException("No public " + typeName + "." + name);
                owner = member is FieldInfo ? ((FieldInfo)member).GetValue(owner) : ((PropertyInfo)member).GetValue(owner, null);
                typeName += "." + name;
            }
            // Overloads are told apart only by their number of arguments.
            MethodInfo method = owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) throw new ArgumentException("No public " + typeName + "." + methodName + " taking " + args.Length + " argument(s)");
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++) values[i] = Parse(args[i], parameters[i].ParameterType);

            object result = method.Invoke(owner, values);
            // A returned IEnumerator is run as a coroutine on the component found, since the
            // member reached may not be a MonoBehaviour; any other non-void result is printed
            // after "= ".
            if (result is IEnumerator) ((MonoBehaviour)target0).StartCoroutine((IEnumerator)result);
            else if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
        }

        /// <summary>
        /// Strings pass as they are, enum names match ignoring case, and primitives convert in
        /// invariant culture. Any other type needs an implicit operator from a primitive or from
        /// string: an ObscuredInt from "3" is parsed as int 3, then converted.
        /// </summary>
        static object Parse(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            // Types such as ObscuredInt take a plain value.
            foreach (MethodInfo op in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                Type from = op.Name == "op_Implicit" && op.ReturnType == type ? op.GetParameters()[0].ParameterType : null;
                if (from != null && (from.IsPrimitive || from == typeof(string))) return op.Invoke(null, new[] { Parse(s, from) });
            }
            throw new ArgumentException("Can't pass \"" + s + "\" as " + type.Name);
        }

        /// <summary>
        /// An exact full path wins; otherwise a button matches by its own name or by its path's
        /// end. A button that is not interactable is still returned, with a note.
        /// </summary>
        static Button Find(string name)
        {
            // "#N" at the end picks the Nth of several buttons of the same path (cloned rows).
            int nth = 0;
            // mark must be past the start, so a name that is only " #2" is not cut.
            int mark = name.LastIndexOf(" #", StringComparison.Ordinal);
            if (mark > 0 && int.TryParse(name.Substring(mark + 2), out nth)) name = name.Substring(0, mark);
            Button[] buttons = Object.FindObjectsOfType<Button>();
            List<Button> found = buttons.Where(b => PathOf(b.transform) == name).ToList();
            if (found.Count == 0) found = buttons.Where(b => b.name == name || PathOf(b.transform).EndsWith("/" + name)).ToList();
            if (found.Count == 0) throw new ArgumentException("No active button " + name);
            // "#N" counts from 1 in the order found; a number past the matches is ignored, and the
            // choice is asked for again.
            if (nth > 0 && nth <= found.Count) found = new List<Button> { found[nth - 1] };
            if (found.Count > 1) throw new ArgumentException("Which one? " + string.Join(", ", found.Select(b => PathOf(b.transform))) + " (add #1 to #" + found.Count + ")");
            if (!found[0].IsInteractable()) Console.WriteLine("(not interactable)");
            return found[0];
        }

        /// <summary>
        /// A finger on a button: down, held for that much game time, up and, lifted over the same
        /// button, a click; the object's pointer handlers get them as the event system sends them.
        /// </summary>
        static void Click(Button button, float hold)
        {
            // A covered button gets no events, as a finger could not reach it.
            if (Covered(button.transform))
            {
                Console.WriteLine("(covered by its Lock panel)");
                return;
            }
            IPointerDownHandler down = button.GetComponent<IPointerDownHandler>();
            if (down != null) down.OnPointerDown(null);
            // With hold 0, Advance runs no frame, so down, up and click come in the same frame.
            Advance(hold);
            IPointerUpHandler up = button.GetComponent<IPointerUpHandler>();
            // The hold may have hidden or disabled the button, and then it gets no pointer-up.
            if (up != null && button.isActiveAndEnabled) up.OnPointerUp(null);
            button.OnPointerClick(null);
        }

        /// <summary>
        /// The touch is there only inside the next frame, so a Button under it is pressed from a
        /// coroutine, in that frame, as a pointer-down trigger would call its method.
        /// </summary>
        static void Touch(string[] names)
        {
            // Only active objects are candidates, as with Find, but without "#N", and the first
            // match is taken.
            Transform[] all = Object.FindObjectsOfType<Transform>();
            List<GameObject> hits = new List<GameObject>();
            foreach (string name in names.Select(n => n.Trim()))
            {
                Transform t = all.FirstOrDefault(a => PathOf(a) == name) ?? all.FirstOrDefault(a => a.name == name || PathOf(a).EndsWith("/" + name));
                if (t == null) throw new ArgumentException("No active object " + name);
                hits.Add(t.gameObject);
            }
            // The finger's hits are handed over topmost first, for the next frame.
            Input.SimulateTouch(Vector2.zero, TouchPhase.Began, hits.ToArray());
            // The topmost hit carrying a Button is the one pressed.
            Button button = hits.Select(h => h.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button != null) button.StartCoroutine(Press(button));
        }

        /// <summary>
        /// An active "Lock" panel beside the object or one of its parents (a locked row's) lies over
        /// it and takes the finger.
        /// </summary>
        static bool Covered(Transform t)
        {
            // Looks at the siblings of the object and of each of its parents up to the root.
            return t.parent != null && (t.parent.Cast<Transform>().Any(s => s != t && s.name == "Lock" && s.gameObject.activeSelf) || Covered(t.parent));
        }

        static IEnumerator Press(Button button)
        {
            // Waits one frame so the click lands inside the frame where the touch exists.
            yield return null;
            Click(button, 0f);
        }

        static void Show()
        {
            // The scene on screen first, then what was kept from earlier scenes.
            Scene active = SceneManager.GetActiveScene();
            // Root objects of the active scene, then roots that live in any other scene.
            IEnumerable<GameObject> roots = active.GetRootGameObjects().Concat(Object.FindObjectsOfType<Transform>()
                .Where(t => t.parent == null && t.gameObject.scene.name != active.name).Select(t => t.gameObject));
            foreach (GameObject root in roots) ShowTexts(root.transform, root.name);
        }

        static void ShowTexts(Transform t, string path)
        {
            // An inactive object hides its whole subtree, so nothing below it is printed.
            if (!t.gameObject.activeSelf) return;
            Text text = t.GetComponent<Text>();
            // Line breaks become " / " so each text stays on one output line.
            if (text != null && text.enabled && text.text.Length > 0) Console.WriteLine(path + ": " + text.text.Replace("\n", " / "));
            foreach (Transform child in t) ShowTexts(child, path + "/" + child.name);
        }

        static string PathOf(Transform t)
        {
            // Names from the root down joined by "/", as in "Canvas/Update/Label".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
