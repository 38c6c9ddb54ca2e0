// Host: the player's commands (see README), passed on to the engine stand-in; prints what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public class HostConsole
    {
        /// <summary>
        /// AddState lists an active object as a panel when its name ends with one of these
        /// suffixes. The check is ordinal, so it is case-sensitive: "MainPanel" and "RateUsModal"
        /// match, "mainpanel" does not. An object that matches several suffixes still gets a single
        /// line.
        /// </summary>
        static readonly string[] panelSuffixes = { "Panel", "Modal", "Screen", "Splash", "Popup", "Dialog", "HUD" };
        /// <summary>
        /// Caps the extra frames RunFrames runs while scene loads or unloads keep happening, so a
        /// chain of scenes that keeps loading stops after 200 frames.
        /// </summary>
        const int maxLoadFrames = 200;

        /// <summary>
        /// Collects the game's log lines (through Engine.log) and the errors Tap catches;
        /// AppendLogged empties it into the next output, so each line is printed once.
        /// </summary>
        readonly List<string> logged = new List<string>();

        /// <summary>True after `quit` or when the game asked to quit (Application.Quit).</summary>
        public bool quit { get { return quitCommand || Engine.quitRequested; } }
        /// <summary>
        /// Set only by the quit command; the game's own quit is read from Engine.quitRequested
        /// instead.
        /// </summary>
        bool quitCommand;

        /// <summary>Registers the scene builders and the car prefabs (again after Engine.Reset()).</summary>
        public static void Setup()
        {
            foreach (KeyValuePair<string, Action> scene in Scenes.all) Engine.RegisterScene(scene.Key, scene.Value);
            CarPrefabs.Register();
        }

        /// <summary>For tests: resets the engine, registers the scenes and prefabs, runs prepare (e.g. to set
        /// PlayerPrefs) and loads the scene; `started` holds what the start printed.</summary>
        public static HostConsole Open(string sceneName, Action prepare = null)
        {
            // Engine.Reset comes first, and Setup registers the scenes and prefabs again after it;
            // prepare runs before the first scene loads, so any values it sets are in place when
            // the scene's code first runs.
            Engine.Reset();
            Setup();
            if (prepare != null) prepare();
            HostConsole console = new HostConsole();
            // Holds exactly what Start returned, including the error line for an unknown scene
            // name.
            console.started = console.Start(sceneName);
            return console;
        }
        /// <summary>
        /// Stays null on a console built with the constructor rather than Open.
        /// </summary>
        public string started;

        public HostConsole()
        {
            // Engine.log is one static hook, so the most recently constructed console receives
            // every later log line.
            Engine.log = line => logged.Add("log: " + line);
        }

        /// <summary>Loads the first scene, runs a frame and returns what the game logged plus `show`.</summary>
        public string Start(string sceneName)
        {
            // An unknown scene loads nothing and lists the registered names instead.
            if (!Scenes.all.ContainsKey(sceneName)) return "error: no scene " + sceneName + " (scenes: " + string.Join(", ", Scenes.all.Keys) + ")";
            StringBuilder sb = new StringBuilder();
            try
            {
                SceneManager.LoadScene(sceneName);
                RunFrames(1);
            }
            catch (Exception e) { sb.AppendLine(Error(e)); }
            AppendLogged(sb);
            sb.Append(string.Join(Environment.NewLine, State()));
            return sb.ToString().TrimEnd();
        }

        /// <summary>Runs one command line; returns the text to print.</summary>
        public string Execute(string line)
        {
            // Splitting on a null separator array splits on any whitespace, and RemoveEmptyEntries
            // drops the empty pieces, so "click   PlayButton" gives two words; a null line becomes
            // empty and returns "".
            string[] w = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            string cmd = w[0].ToLowerInvariant();
            // Keeps the text after the first word with its inner spacing, so names containing
            // spaces survive: "toggle Fog Toggle on" gives rest "Fog Toggle on".
            string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
            try
            {
                // These commands run no frame and print no diff; every other command goes through
                // Input and Changes.
                switch (cmd)
                {
                    case "show": return Show();
                    case "where": return Where(rest);
                    case "quit": quitCommand = true; return "bye";
                    case "help": return "commands: frames N, wait SECONDS, click NAME, toggle NAME on|off, dropdown NAME N, pointer NAME enter|exit|down|up, key NAME, mouse X Y down|up|move, gui TEXT, drive THROTTLE STEER, show, where NAME, quit";
                }
                // The snapshot is taken before any input, so Changes can print only what the
                // command altered.
                List<string> before = State();
                string error = Input(cmd, w, rest);
                // Validation and lookup errors return here, before any frame has run.
                if (error != null) return error;
                return Changes(before);
            }
            catch (Exception e)
            {
                // After an exception no diff is printed, only the error and whatever was logged so
                // far.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Error(e));
                AppendLogged(sb);
                return sb.ToString().TrimEnd();
            }
        }

        /// <summary>Passes an input command to the engine and runs its frames; returns an error line or null.</summary>
        string Input(string cmd, string[] w, string rest)
        {
            switch (cmd)
            {
                case "frames":
                    int n;
                    // N = 0 is accepted, and then nothing runs: no scene event can occur, so the
                    // follow-up loop in RunFrames is skipped too.
                    if (w.Length < 2 || !int.TryParse(w[1], out n) || n < 0) return "usage: frames N";
                    RunFrames(n);
                    return null;
                case "wait":
                    float seconds;
                    if (w.Length < 2 || !TryFloat(w[1], out seconds) || seconds < 0) return "usage: wait SECONDS";
                    // Runs no counted frames; the wait is the run action, and frames follow only
                    // while scene loads or unloads keep happening.
                    RunFrames(0, () => Engine.Wait(seconds));
                    return null;
                case "click":
                {
                    Button button;
                    string why = Find(rest, out button);
                    if (why != null) return why;
                    // Both checks come before the invoke, so a button that is not interactable or
                    // is disabled gives an error and no frame runs. onClick is invoked directly,
                    // without any pointer events.
                    if (!button.interactable) return "error: " + rest + " is not interactable";
                    if (!button.enabled) return "error: " + rest + "'s Button is disabled";
                    Tap(() => button.onClick.Invoke());
                    break;
                }
                case "toggle":
                {
                    // The last word must be exactly "on" or "off" (w keeps its case), and the name
                    // is everything before the last space.
                    if (w.Length < 3 || (w[w.Length - 1] != "on" && w[w.Length - 1] != "off")) return "usage: toggle NAME on|off";
                    string name = Before(rest);
                    Toggle toggle;
                    string why = Find(name, out toggle);
                    if (why != null) return why;
                    if (!toggle.interactable) return "error: " + name + " is not interactable";
                    Tap(() => toggle.isOn = w[w.Length - 1] == "on");
                    break;
                }
                case "dropdown":
                {
                    int index;
                    // The index is the last word. With 3 options only 0..2 pass the range check,
                    // and "dropdown X 3" reports "has options 0..2".
                    if (w.Length < 3 || !int.TryParse(w[w.Length - 1], out index)) return "usage: dropdown NAME N";
                    string name = Before(rest);
                    Dropdown dropdown;
                    string why = Find(name, out dropdown);
                    if (why != null) return why;
                    if (!dropdown.interactable) return "error: " + name + " is not interactable";
                    if (index < 0 || index >= dropdown.options.Count) return "error: " + name + " has options 0.." + (dropdown.options.Count - 1);
                    Tap(() => dropdown.value = index);
                    break;
                }
                case "pointer":
                {
                    // The kind is read only when a name and a kind are both present; otherwise it
                    // stays "" and the usage line is returned.
                    string kind = w.Length >= 3 ? w[w.Length - 1] : "";
                    if (kind != "enter" && kind != "exit" && kind != "down" && kind != "up") return "usage: pointer NAME enter|exit|down|up";
                    string name = Before(rest);
                    GameObject go = FindObject(name);
                    if (go == null) return "error: no object named " + name;
                    if (!go.activeInHierarchy) return "error: " + name + " is not active";
                    // One event object is shared by every handler this command reaches.
                    PointerEventData data = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                    int handlers = 0;
                    // Only components on the named object itself are checked, in component order.
                    // A disabled Behaviour is skipped, and a component that is not a Behaviour is
                    // always considered. Each handler call runs through Tap, so one throwing
                    // handler does not stop the others.
                    foreach (Component c in go.GetComponents<Component>())
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && !b.enabled) continue;
                        if (kind == "enter" && c is IPointerEnterHandler) { handlers++; Tap(() => ((IPointerEnterHandler)c).OnPointerEnter(data)); }
                        if (kind == "exit" && c is IPointerExitHandler) { handlers++; Tap(() => ((IPointerExitHandler)c).OnPointerExit(data)); }
                        if (kind == "down" && c is IPointerDownHandler) { handlers++; Tap(() => ((IPointerDownHandler)c).OnPointerDown(data)); }
                        if (kind == "up" && c is IPointerUpHandler) { handlers++; Tap(() => ((IPointerUpHandler)c).OnPointerUp(data)); }
                    }
                    // When nothing handled the event, the command reports an error and no frame
                    // runs.
                    if (handlers == 0) return "error: " + name + " has no pointer " + kind + " handler";
                    break;
                }
                case "key":
                {
                    KeyCode key;
                    // Enum.TryParse ignores case but also accepts numeric strings. Input starting
                    // with a digit is rejected, so "key 65" is not taken as a key, while "key
                    // escape" is accepted.
                    if (!Enum.TryParse(rest, true, out key) || rest.Length == 0 || char.IsDigit(rest[0])) return "error: no key named " + rest;
                    Engine.PressKey(key);
                    break;
                }
                case "mouse":
                {
                    float x, y;
                    if (w.Length < 3 || !TryFloat(w[1], out x) || !TryFloat(w[2], out y)) return "usage: mouse X Y down|up|move";
                    // With no fourth word the action is "move". It maps to true for "down", false
                    // for "up" and null for "move".
                    string kind = w.Length > 3 ? w[3] : "move";
                    if (kind != "down" && kind != "up" && kind != "move") return "usage: mouse X Y down|up|move";
                    Engine.SetMouse(new Vector3(x, y, 0), kind == "down" ? true : kind == "up" ? (bool?)false : null);
                    break;
                }
                case "gui":
                    if (rest.Length == 0) return "usage: gui TEXT";
                    // Only a button drawn in the last frame can be clicked: "gui Start" needs the
                    // exact line "[Start]" in Engine.guiLines.
                    if (!Engine.guiLines.Contains("[" + rest + "]")) return "error: no GUI button [" + rest + "] in the last frame";
                    Engine.ClickGui(rest);
                    break;
                case "drive":
                {
                    float throttle, steer;
                    if (w.Length < 3 || !TryFloat(w[1], out throttle) || !TryFloat(w[2], out steer)) return "usage: drive THROTTLE STEER";
                    // Throttle and steer are clamped to [-1, 1]: "drive 2 -0.5" sets Vertical to
                    // 1, and both steering axes to -0.5.
                    ETCInput.SetAxisValue("Vertical", Mathf.Clamp(throttle, -1f, 1f));
                    ETCInput.SetAxisValue("Horizontal", Mathf.Clamp(steer, -1f, 1f));
                    ETCInput.SetAxisValue("HorizontalButtons", Mathf.Clamp(steer, -1f, 1f)); // the steering buttons' axis
                    break;
                }
                default:
                    return "error: unknown command " + cmd + " (try help)";
            }
            // Every input that succeeds, apart from frames and wait, runs one frame plus any
            // follow-up frames for scene loads.
            RunFrames(1);
            return null;
        }

        /// <summary>
        /// Counts sceneLoaded and sceneUnloaded events. The handlers are hooked once in the static
        /// constructor and are shared by all consoles; RunFrames compares the count before and
        /// after its frames.
        /// </summary>
        static int sceneEvents;
        static HostConsole()
        {
            SceneManager.sceneLoaded += (scene, mode) => sceneEvents++;
            SceneManager.sceneUnloaded += scene => sceneEvents++;
        }

        /// <summary>Runs a UI event's handlers; an exception is printed (as the event system logs it) and the frame goes on.</summary>
        void Tap(Action action)
        {
            // A caught exception becomes a logged error line, so the command still runs its frame
            // and prints that line with its output.
            try { action(); }
            catch (Exception e) { logged.Add(Error(e)); }
        }

        /// <summary>Runs n frames, then more (up to maxLoadFrames) while the last frame loaded or unloaded a scene
        /// (scene operations apply at the end of a frame; the new scene's Start may ask for the next one).</summary>
        public static void RunFrames(int n, Action run = null)
        {
            // Each pass re-takes the snapshot and runs one frame. The loop continues only while
            // the previous frame raised a scene event. For example, a click that loads GameScene,
            // whose start then loads a race scene, runs one frame for the click and one more per
            // load, and stops at the first frame without an event, at the game's quit, or after
            // 200 frames.
            int seen = sceneEvents;
            if (n > 0) Engine.Frames(n);
            if (run != null) run();
            for (int i = 0; i < maxLoadFrames && sceneEvents != seen && !Engine.quitRequested; i++)
            {
                seen = sceneEvents;
                Engine.Frame();
            }
        }

        string Show()
        {
            // Empties the pending log lines first, then prints the whole state rather than a diff.
            StringBuilder sb = new StringBuilder();
            AppendLogged(sb);
            sb.Append(string.Join(Environment.NewLine, State()));
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// The object comes from FindObject, which prefers an active one. Its speed comes from the
        /// vehicle controller if the object has one, otherwise from the Rigidbody's velocity
        /// magnitude, otherwise 0. The invariant culture keeps the decimal point, as in "speed
        /// 12.30 m/s".
        /// </summary>
        string Where(string name)
        {
            GameObject go = FindObject(name);
            if (go == null) return "error: no object named " + name;
            Vector3 p = go.transform.position;
            float speed = 0;
            EVP.VehicleController vehicle = go.GetComponent<EVP.VehicleController>();
            Rigidbody rb = go.GetComponent<Rigidbody>();
            if (vehicle != null) speed = vehicle.speed;
            else if (rb != null) speed = rb.velocity.magnitude;
            return string.Format(CultureInfo.InvariantCulture, "{0}: position ({1:0.00}, {2:0.00}, {3:0.00}) rotation y {4:0} speed {5:0.00} m/s{6}",
                go.name, p.x, p.y, p.z, go.transform.eulerAngles.y, speed, go.activeInHierarchy ? "" : " [inactive]");
        }

        /// <summary>The `show` state: active panels, bodies (root objects with a Rigidbody: cars), buttons, toggles,
        /// dropdowns and texts, in hierarchy order, then the GUI lines of the last frame.</summary>
        public static List<string> State()
        {
            List<string> lines = new List<string>();
            // Each root's tree is walked depth-first, so the lines follow hierarchy order; the GUI
            // lines always come last.
            foreach (GameObject root in Roots()) AddState(root.transform, lines);
            foreach (string gui in Engine.guiLines) lines.Add("gui " + OneLine(gui));
            return lines;
        }

        static void AddState(Transform t, List<string> lines)
        {
            GameObject go = t.gameObject;
            // An inactive object returns before its children are visited, so its whole subtree is
            // left out.
            if (!go.activeInHierarchy) return;
            string name = go.name;
            if (panelSuffixes.Any(s => name.EndsWith(s, StringComparison.Ordinal))) lines.Add("panel " + name);
            // Only a root object with a Rigidbody counts as a body; a child with one does not.
            if (t.parent == null && go.GetComponent<Rigidbody>() != null) lines.Add("body " + name + " (where " + name + ")");
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                Text label = go.GetComponentInChildren<Text>();
                // Colours are compared by their printed form, so a white label adds nothing and
                // any colour that prints the same as white counts as white.
                string colour = label != null && label.color.ToString() != Color.white.ToString() ? " " + label.color : "";
                lines.Add("button " + name + (label != null ? " \"" + OneLine(label.text) + "\"" + colour : "") + (button.interactable ? "" : " [disabled]"));
            }
            ScrollRect scroll = go.GetComponent<ScrollRect>();
            // A scroll rect is listed even when disabled, with "off". A disabled button, toggle or
            // dropdown is left out entirely.
            if (scroll != null) lines.Add("scroll " + name + ": " + (scroll.enabled ? "on" : "off"));
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled) lines.Add("toggle " + name + ": " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " [disabled]"));
            Dropdown dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.enabled)
            {
                int v = dropdown.value;
                // An out-of-range value is printed without any option text.
                lines.Add("dropdown " + name + ": " + v + (v >= 0 && v < dropdown.options.Count ? " (" + dropdown.options[v].text + ")" : ""));
            }
            Text text = go.GetComponent<Text>();
            // A Text whose direct parent is a Selectable is skipped, since the button line already
            // shows a child label. A Text nested deeper under a button is still listed.
            if (text != null && text.enabled && (t.parent == null || t.parent.GetComponent<Selectable>() == null))
                lines.Add("text " + name + ": " + OneLine(text.text));
            for (int i = 0; i < t.childCount; i++) AddState(t.GetChild(i), lines);
        }

        static IEnumerable<GameObject> Roots()
        {
            // The roots are materialised into a list, and null entries are skipped.
            return Engine.AllGameObjects().Where(go => go != null && go.transform.parent == null).ToList();
        }

        static string OneLine(string s)
        {
            // Carriage returns are dropped and newlines are shown as a literal \n, so each entry
            // stays on one output line; null becomes "".
            return (s ?? "").Replace("\r", "").Replace("\n", "\\n");
        }

        /// <summary>The diff of the state since `before`, then what the game logged (Debug, OpenURL).</summary>
        string Changes(List<string> before)
        {
            List<string> after = State();
            // A changed line appears as a "-" line for the old text and a "+" line for the new
            // one. Removed lines are printed before added ones.
            List<string> removed = Minus(before, after), added = Minus(after, before);
            StringBuilder sb = new StringBuilder();
            foreach (string s in removed) sb.AppendLine("- " + s);
            foreach (string s in added) sb.AppendLine("+ " + s);
            AppendLogged(sb);
            if (Engine.quitRequested) sb.AppendLine("(the game quit)");
            // "(no change)" appears only when there is no diff, no log line and no quit.
            if (sb.Length == 0) sb.Append("(no change)");
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Multiset difference that keeps a's order: each string in b cancels one equal string in
        /// a. For example, a = [x, x, y] and b = [x] give [x, y], so one of two identical buttons
        /// disappearing prints one "-" line.
        /// </summary>
        static List<string> Minus(List<string> a, List<string> b)
        {
            Dictionary<string, int> count = new Dictionary<string, int>();
            foreach (string s in b) count[s] = count.TryGetValue(s, out int c) ? c + 1 : 1;
            List<string> result = new List<string>();
            foreach (string s in a)
            {
                if (count.TryGetValue(s, out int c) && c > 0) count[s] = c - 1;
                else result.Add(s);
            }
            return result;
        }

        void AppendLogged(StringBuilder sb)
        {
            foreach (string s in logged) sb.AppendLine(s);
            // Cleared after printing, so the next output does not repeat these lines.
            logged.Clear();
        }

        static string Error(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            return "error: " + e.GetType().Name + ": " + e.Message;
        }

        /// <summary>The object of that name in the loaded scenes; an active one first.</summary>
        public static GameObject FindObject(string name)
        {
            // Returns the first active object with that name in AllGameObjects order. Failing
            // that, it returns the first inactive one, or null when there is none.
            GameObject found = null;
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go == null || go.name != name) continue;
                if (go.activeInHierarchy) return go;
                if (found == null) found = go;
            }
            return found;
        }

        /// <summary>The component T on the named object; an error line when missing or inactive.</summary>
        static string Find<T>(string name, out T component) where T : Component
        {
            component = null;
            GameObject go = null;
            foreach (GameObject g in Engine.AllGameObjects())
            {
                // Only objects that carry T are considered. The first active one wins and ends the
                // search; otherwise the first inactive one is kept.
                if (g == null || g.name != name || g.GetComponent<T>() == null) continue;
                if (go == null || g.activeInHierarchy) go = g;
                if (g.activeInHierarchy) break;
            }
            // Distinguishes an object missing altogether from one that exists but lacks T.
            if (go == null) return FindObject(name) == null ? "error: no object named " + name : "error: " + name + " has no " + typeof(T).Name;
            if (!go.activeInHierarchy) return "error: " + name + " is not active";
            component = go.GetComponent<T>();
            return null;
        }

        static string Before(string rest)
        {
            // Cuts at the last space and trims, so "Kmh Toggle on" gives "Kmh Toggle"; text
            // without a space is returned whole.
            int i = rest.LastIndexOf(' ');
            return i < 0 ? rest : rest.Substring(0, i).Trim();
        }

        static bool TryFloat(string s, out float value)
        {
            // The invariant culture parses "0.5" the same way on every system locale;
            // NumberStyles.Float accepts a sign, a decimal point and an exponent.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
