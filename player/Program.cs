// Stand-in of the Unity player: registers the game's scenes (built in code from blank placeholders), loads one and
// runs the UnityEngine stand-in's loop, driven by typed commands on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        // Fresh world with the scene list in build order; loads the scene (or build index 0) and runs its first frame.
        public static void Start(string scene)
        {
            Engine.Reset();
            Application.platform = RuntimePlatform.WindowsPlayer; // the standalone build the game targets
            // Registration order is the build order, so build index 0 is "splash" and a run
            // started with no scene name opens the splash screen; the three level names all share
            // the Scenes.Level builder and so get the same arena.
            Engine.RegisterScene("splash", Scenes.Splash);
            Engine.RegisterScene("MainMenu", Scenes.MainMenu);
            Engine.RegisterScene("lvl_sewer", Scenes.Level);
            Engine.RegisterScene("lvl_hotel", Scenes.Level);
            Engine.RegisterScene("lvl_cargo", Scenes.Level);
            Engine.RegisterScene("01start", Scenes.Start1P);
            Engine.RegisterScene("final", Scenes.Final);
            if (scene == null) Application.LoadLevel(0);
            else Application.LoadLevel(scene);
            Engine.Frame();
        }

        public static void Main(string[] args)
        {
            // The first argument, if any, names the scene to start in (for example "lvl_sewer").
            Start(args.Length > 0 ? args[0] : null);
            string line;
            // QuitRequested is checked before each read, so a quit raised by the last command ends
            // the loop without waiting for another line; end of input ends it too.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // "quit" is handled here rather than in Execute, so Execute by itself never stops
                // the loop.
                if (line.Trim() == "quit") break;
                string answer = Execute(line);
                // Commands that answer with an empty string print nothing.
                if (answer.Length > 0) Console.WriteLine(answer);
            }
        }

        // One typed command; gives back what it answers.
        public static string Execute(string line)
        {
            // Runs of spaces collapse, because empty entries are dropped; w[0] is the command and
            // the following words are its arguments by position.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            // Numbers are parsed with the invariant culture, so "0.5" reads the same whatever the
            // machine's locale is.
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (w[0])
            {
                case "wait": Engine.Run(float.Parse(w[1], inv)); return "";
                case "axis": Input.SetAxis(w[1], float.Parse(w[2], inv)); return "";
                case "press": Input.Press(w[1]); return "";
                case "release": Input.Release(w[1]); return "";
                // The key name must match a KeyCode member exactly (for example "Escape"), since
                // Enum.Parse is called without ignoring case.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); return "";
                // Words from the fourth onward are joined into one value, so "click Menu SetLevel
                // 2" sends the int 2 and a value may hold spaces.
                case "click": return Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                case "toggle":
                    Toggle t = Named(Rest(w))?.GetComponent<Toggle>();
                    if (t == null) return "no toggle " + Rest(w);
                    t.isOn = !t.isOn;
                    return "";
                case "screen": return Screen();
                case "where":
                    GameObject g = Named(Rest(w));
                    return g == null ? "no object " + Rest(w) : g.name + " at " + g.transform.position + (g.activeInHierarchy ? " active" : " inactive");
                case "log": return Log();
                default: return "unknown command " + w[0];
            }
        }

        // The words after the command: an object's name, which may hold spaces ("Cam 1P").
        static string Rest(string[] w) { return string.Join(" ", w.Skip(1)); }

        // The named scene object, active or not (the active one first).
        public static GameObject Named(string name)
        {
            // The scan over SceneObjects runs only when Find gives null; with duplicate names, the
            // first match in that list wins.
            return GameObject.Find(name) ?? Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        }

        static string Click(string obj, string method, string value)
        {
            GameObject g = Named(obj);
            if (g == null) return "no object " + obj;
            object arg = value;
            // Int is tried before float, so "2" is sent as int 2 and "0.5" as float 0.5; any other
            // word stays a string, and a missing value stays null because TryParse fails on null.
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) arg = i;
            else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) arg = f;
            g.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
            return "";
        }

        public static string Screen()
        {
            // The answer starts with the scene name; each shown Text then adds one "name: text"
            // line, followed by the GUI labels.
            var sb = new StringBuilder("scene " + Application.loadedLevelName);
            foreach (Text t in Engine.Live<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text) && Visible(t.transform)) sb.Append('\n').Append(t.name).Append(": ").Append(t.text);
            foreach (string l in GUI.Labels) sb.Append("\nGUI: ").Append(l);
            return sb.ToString();
        }

        // Shown unless a Canvas above it is disabled.
        static bool Visible(Transform t)
        {
            // Walks from the object itself up to the root, so a disabled Canvas on the object or
            // on any ancestor hides it.
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && !c.enabled) return false;
            }
            return true;
        }

        static string Log()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < Engine.LogLines.Count; i++)
            {
                // Counts how many following lines equal this one, so ["a","a","a","b"] becomes "a
                // (x3)" and then "b".
                int n = 1;
                while (i + n < Engine.LogLines.Count && Engine.LogLines[i + n] == Engine.LogLines[i]) n++;
                if (sb.Length > 0) sb.Append('\n');
                sb.Append(Engine.LogLines[i]).Append(n > 1 ? " (x" + n + ")" : "");
                // Together with the loop's i++, this skips past the counted repeats.
                i += n - 1;
            }
            // Clearing means each log command shows only the lines added since the previous one.
            Engine.LogLines.Clear();
            return sb.ToString();
        }
    }
}
