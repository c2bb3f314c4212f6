// The start: boots scene Initial and runs frames as Unity's player would; typed lines on standard input stand in for the touch screen.
//   tap NAME METHOD [ARG]   SendMessage(METHOD, ARG) on the active object named NAME (or holding a component of type NAME;
//                           NAME#N: the N-th such object in creation order, as among several plates or buttons of one kind);
//                           when no script there has METHOD but one draws a GUI (OnGUI), presses its control labelled "METHOD [ARG]"
//   type NAME TEXT          types TEXT into the text field NAME as the keyboard does (UITextField.Type: its text set, then its
//                           commit sent); other text holders get the text set
//   touch NAME              touches the screen where the active object NAME shows (through the camera of the highest depth that
//                           draws its layer) and runs the frame that sees the touch
//   drag NAME TO_NAME       presses over the active object NAME (the middle of its collider, if it has one), holds the button while
//                           moving over 10 frames to over TO_NAME, and releases it there (the frame after), as a finger drags
//   wait N                  runs N frames
//   look                    prints the loaded scene, the open dialogs and windows and the text of every active label
//   pause / resume          the user leaves the app (home button) / comes back to it: OnApplicationFocus and OnApplicationPause
//   quit                    the user closes the app: OnApplicationQuit (also sent when the input ends or the game quits itself)
// After pause and resume (and quit, when there are any) the local notifications the game has scheduled are printed, as the device
// holds them.
// Options: [SCENE] to boot another scene, --quiet to keep Debug.Log / LogWarning off standard output.
// Each scene load, each dialog or window (a script whose IsOpen is true: terms of use, news page) that opens and each URL the game
// opens are printed. After boot and after each command, frames run until the game waits
// for the user: no request or level load outstanding and nothing new shown for two seconds of game time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const int QuietFrames = 60, MaxFrames = 9000;
        static readonly HashSet<Component> s_SeenDialogs = new HashSet<Component>();
        static bool s_Shown;
        static int s_UrlsShown;

        public static int Main(string[] args)
        {
            string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Initial";
            if (args.Contains("--quiet"))
                EngineLoop.LogToConsole = false;
            EngineLoop.Logged += (type, message) => { if (!EngineLoop.LogToConsole && type != LogType.Log && type != LogType.Warning) Console.WriteLine(type + ": " + message); };
            EngineLoop.SceneLoaded += name => { Console.WriteLine("== scene " + name); s_Shown = true; };
            typeof(Program).Assembly.GetReferencedAssemblies().ToList().ForEach(n => { try { Assembly.Load(n); } catch (Exception) { } });

            EngineLoop.LoadScene(scene);
            RunUntilWaiting();
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                switch (w[0])
                {
                    case "quit": Close(); return 0;
                    case "pause": EngineLoop.Pause(true); ReportNotifications(); continue;
                    case "resume": EngineLoop.Pause(false); ReportNotifications(); break;
                    case "look": Look(); continue;
                    case "wait": EngineLoop.Run(w.Length > 1 && int.TryParse(w[1], out int n) ? n : 1); ReportUrls(); ReportDialogs(); continue;
                    case "tap": Tap(w); break;
                    case "type": TypeText(w); break;
                    case "touch": Touch(w); ReportUrls(); ReportDialogs(); continue;
                    case "drag": Drag(w); break;
                    default: Console.WriteLine("? tap NAME METHOD [ARG] | type NAME TEXT | touch NAME | drag NAME TO_NAME | wait N | look | pause | resume | quit"); continue;
                }
                RunUntilWaiting();
            }
            if (EngineLoop.QuitRequested) Console.WriteLine("== quit");
            Close();
            return 0;
        }

        static void Close()
        {
            EngineLoop.Quit();
            if (BindLocalNotification.Scheduled.Count > 0) ReportNotifications();
        }

        // The local notifications the game has scheduled with the device (the notification plug-in stand-in keeps them).
        static void ReportNotifications()
        {
            Console.WriteLine("== notifications " + BindLocalNotification.Scheduled.Count);
            foreach (var n in BindLocalNotification.Scheduled.OrderBy(n => n.Key))
                Console.WriteLine("   " + n.Key + " in " + n.Value.seconds + "s: " + n.Value.message);
        }

        static void RunUntilWaiting()
        {
            int quiet = 0;
            for (int i = 0; i < MaxFrames && quiet < QuietFrames && !EngineLoop.QuitRequested; i++)
            {
                s_Shown = false;
                ReportUrls();
                EngineLoop.Step();
                ReportUrls();
                ReportDialogs();
                quiet = EngineLoop.IsBusy || s_Shown ? 0 : quiet + 1;
            }
        }

        // URLs the game opened since the last report, during a frame or during a tap.
        static void ReportUrls()
        {
            for (; s_UrlsShown < EngineLoop.OpenedUrls.Count; s_UrlsShown++) { Console.WriteLine("== open url " + EngineLoop.OpenedUrls[s_UrlsShown]); s_Shown = true; }
        }

        // Objects the user can see and name: active scene objects matching NAME by object name or by component type name.
        static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
                return EngineLoop.Objects.Where(g => g.activeInHierarchy && (g.name == name.Substring(0, hash) || g.GetComponents<Component>().Any(c => c.GetType().Name == name.Substring(0, hash)))).ElementAtOrDefault(nth - 1);
            return EngineLoop.Objects.LastOrDefault(g => g.activeInHierarchy && g.name == name)
                ?? EngineLoop.Objects.LastOrDefault(g => g.activeInHierarchy && g.GetComponents<Component>().Any(c => c.GetType().Name == name));
        }

        static void Tap(string[] w)
        {
            if (w.Length < 3) { Console.WriteLine("? tap NAME METHOD [ARG]"); return; }
            string[] rest = w[2].Split(new[] { ' ' }, 2);
            GameObject go = Find(w[1]);
            if (go == null) { Console.WriteLine("no active object " + w[1]); return; }
            MonoBehaviour[] scripts = go.GetComponents<MonoBehaviour>();
            if (!scripts.Any(s => HasMethod(s, rest[0])) && scripts.Any(s => HasMethod(s, "OnGUI")))
            {
                EngineLoop.PressGUI(w[2]);
                return;
            }
            if (rest.Length > 1) go.SendMessage(rest[0], rest[1], SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(rest[0], SendMessageOptions.DontRequireReceiver);
        }

        static void Touch(string[] w)
        {
            GameObject go = w.Length > 1 ? Find(w[1]) : null;
            if (go == null) { Console.WriteLine("no active object " + (w.Length > 1 ? w[1] : "")); return; }
            Camera camera = CameraShowing(go, go.transform.position);
            if (camera == null) { Console.WriteLine("not on screen " + w[1]); return; }
            Input.PressAt(camera.WorldToScreenPoint(go.transform.position));
            EngineLoop.Step();
        }

        // The camera of the highest depth that draws the object's layer and has the point in front of it.
        static Camera CameraShowing(GameObject go, Vector3 point)
        {
            return Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0 && c.WorldToViewportPoint(point).z > 0f)
                .OrderByDescending(c => c.depth).FirstOrDefault();
        }

        const int DragFrames = 10;

        static void Drag(string[] w)
        {
            GameObject from = w.Length > 2 ? Find(w[1]) : null, to = w.Length > 2 ? Find(w[2]) : null;
            if (from == null || to == null) { Console.WriteLine(w.Length > 2 ? "no active object " + (from == null ? w[1] : w[2]) : "? drag NAME TO_NAME"); return; }
            Collider fromCollider = from.GetComponent<Collider>(), toCollider = to.GetComponent<Collider>();
            Vector3 fromPoint = fromCollider != null ? fromCollider.bounds.center : from.transform.position;
            Vector3 toPoint = toCollider != null ? toCollider.bounds.center : to.transform.position;
            Camera camera = CameraShowing(from, fromPoint);
            if (camera == null) { Console.WriteLine("not on screen " + w[1]); return; }
            Vector3 start = camera.WorldToScreenPoint(fromPoint), end = camera.WorldToScreenPoint(toPoint);
            start.z = end.z = 0f;
            Input.Hold(start);
            EngineLoop.Step();
            for (int i = 1; i <= DragFrames; i++)
            {
                Input.mousePosition = Vector3.Lerp(start, end, (float)i / DragFrames);
                EngineLoop.Step();
            }
            Input.Release();
            EngineLoop.Step();
        }

        static bool HasMethod(MonoBehaviour s, string name)
        {
            for (Type t = s.GetType(); t != null; t = t.BaseType)
                if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == name)) return true;
            return false;
        }

        static void TypeText(string[] w)
        {
            if (w.Length < 2) { Console.WriteLine("? type NAME TEXT"); return; }
            GameObject go = Find(w[1]);
            Component field = go?.GetComponents<Component>().OrderBy(c => c.GetType().Name.Contains("TextField") ? 0 : 1).FirstOrDefault(c => TextMember(c.GetType(), true) != null);
            if (field == null) { Console.WriteLine("no text field " + w[1]); return; }
            if (field is UITextField textField) { if (!textField.Type(w.Length > 2 ? w[2] : "")) Console.WriteLine("text field not enabled " + w[1]); }
            else SetText(field, w.Length > 2 ? w[2] : "");
        }

        static MemberInfo TextMember(Type t, bool writable)
        {
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public;
            PropertyInfo p = t.GetProperty("Text", F) ?? t.GetProperty("text", F);
            if (p != null && p.PropertyType == typeof(string) && p.CanRead && (!writable || p.CanWrite)) return p;
            FieldInfo f = t.GetField("text", F) ?? t.GetField("Text", F);
            return f != null && f.FieldType == typeof(string) ? f : null;
        }
        static string GetText(Component c)
        {
            try
            {
                MemberInfo m = TextMember(c.GetType(), false);
                return m is PropertyInfo p ? p.GetValue(c) as string : (m as FieldInfo)?.GetValue(c) as string;
            }
            catch (Exception) { return null; }
        }
        static void SetText(Component c, string text)
        {
            MemberInfo m = TextMember(c.GetType(), true);
            if (m is PropertyInfo p) p.SetValue(c, text); else ((FieldInfo)m).SetValue(c, text);
        }

        static bool IsDialog(Component c) { for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == "Dialog") return true; return false; }
        // Other windows the game opens and closes itself (terms of use, news page): a script whose IsOpen (property or method) is true.
        static bool IsOpenWindow(Component c)
        {
            if (!(c is MonoBehaviour)) return false;
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public;
            try
            {
                PropertyInfo p = c.GetType().GetProperty("IsOpen", F);
                if (p != null && p.PropertyType == typeof(bool) && p.GetIndexParameters().Length == 0) return (bool)p.GetValue(c);
                MethodInfo m = c.GetType().GetMethod("IsOpen", F, null, Type.EmptyTypes, null);
                return m != null && m.ReturnType == typeof(bool) && (bool)m.Invoke(c, null);
            }
            catch (Exception) { return false; }
        }
        static IEnumerable<Component> OpenDialogs()
        {
            return EngineLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).Where(c => IsDialog(c) || IsOpenWindow(c));
        }
        static string Describe(Component d)
        {
            string url = d.GetType().GetProperty("Url", BindingFlags.Instance | BindingFlags.Public)?.GetValue(d) as string;
            return (IsDialog(d) ? "dialog " : "window ") + d.GetType().Name + " (" + d.name + ")" + (string.IsNullOrEmpty(url) ? "" : " " + url);
        }
        static IEnumerable<string> Texts(GameObject root)
        {
            return root.GetComponentsInChildren<Component>().Where(c => c is MonoBehaviour && TextMember(c.GetType(), false) != null)
                .Select(c => (c.name, text: GetText(c))).Where(x => !string.IsNullOrEmpty(x.text)).Select(x => x.name + ": " + x.text.Replace("\n", " / "));
        }

        static void ReportDialogs()
        {
            s_SeenDialogs.RemoveWhere(d => d == null || !d.gameObject.activeInHierarchy || !(IsDialog(d) || IsOpenWindow(d)));
            foreach (Component d in OpenDialogs().ToList())
            {
                if (!s_SeenDialogs.Add(d)) continue;
                s_Shown = true;
                Console.WriteLine("== " + Describe(d));
                foreach (string t in Texts(d.gameObject)) Console.WriteLine("   " + t);
            }
        }

        static void Look()
        {
            Console.WriteLine("scene: " + Application.loadedLevelName);
            foreach (Component d in OpenDialogs()) { string what = Describe(d); int sp = what.IndexOf(' '); Console.WriteLine(what.Substring(0, sp) + ":" + what.Substring(sp)); }
            foreach (GameObject root in EngineLoop.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy))
                foreach (string t in Texts(root)) Console.WriteLine("  " + t);
        }
    }
}
