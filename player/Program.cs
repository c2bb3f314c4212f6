// The start: boots scene Initial and runs frames as Unity's player would; typed lines on standard input stand in for the touch screen.
//   tap NAME METHOD [ARG]   SendMessage(METHOD, ARG) on the active object named NAME (or holding a component of type NAME)
//   type NAME TEXT          sets the text of the text field NAME, as the keyboard would
//   wait N                  runs N frames
//   look                    prints the loaded scene, the open dialogs and the text of every active label
//   quit
// Options: [SCENE] to boot another scene, --quiet to keep Debug.Log / LogWarning off standard output.
// Each scene load and each dialog that opens is printed. After boot and after each command, frames run until the game waits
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
                    case "quit": return 0;
                    case "look": Look(); continue;
                    case "wait": EngineLoop.Run(w.Length > 1 && int.TryParse(w[1], out int n) ? n : 1); ReportDialogs(); continue;
                    case "tap": Tap(w); break;
                    case "type": TypeText(w); break;
                    default: Console.WriteLine("? tap NAME METHOD [ARG] | type NAME TEXT | wait N | look | quit"); continue;
                }
                RunUntilWaiting();
            }
            if (EngineLoop.QuitRequested) Console.WriteLine("== quit");
            return 0;
        }

        static void RunUntilWaiting()
        {
            int quiet = 0;
            for (int i = 0; i < MaxFrames && quiet < QuietFrames && !EngineLoop.QuitRequested; i++)
            {
                s_Shown = false;
                int urls = EngineLoop.OpenedUrls.Count;
                EngineLoop.Step();
                foreach (string u in EngineLoop.OpenedUrls.Skip(urls)) { Console.WriteLine("== open url " + u); s_Shown = true; }
                ReportDialogs();
                quiet = EngineLoop.IsBusy || s_Shown ? 0 : quiet + 1;
            }
        }

        // Objects the user can see and name: active scene objects matching NAME by object name or by component type name.
        static GameObject Find(string name)
        {
            return EngineLoop.Objects.LastOrDefault(g => g.activeInHierarchy && g.name == name)
                ?? EngineLoop.Objects.LastOrDefault(g => g.activeInHierarchy && g.GetComponents<Component>().Any(c => c.GetType().Name == name));
        }

        static void Tap(string[] w)
        {
            if (w.Length < 3) { Console.WriteLine("? tap NAME METHOD [ARG]"); return; }
            string[] rest = w[2].Split(new[] { ' ' }, 2);
            GameObject go = Find(w[1]);
            if (go == null) { Console.WriteLine("no active object " + w[1]); return; }
            if (rest.Length > 1) go.SendMessage(rest[0], rest[1], SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(rest[0], SendMessageOptions.DontRequireReceiver);
        }

        static void TypeText(string[] w)
        {
            if (w.Length < 2) { Console.WriteLine("? type NAME TEXT"); return; }
            GameObject go = Find(w[1]);
            Component field = go?.GetComponents<Component>().OrderBy(c => c.GetType().Name.Contains("TextField") ? 0 : 1).FirstOrDefault(c => TextMember(c.GetType(), true) != null);
            if (field == null) { Console.WriteLine("no text field " + w[1]); return; }
            SetText(field, w.Length > 2 ? w[2] : "");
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
        static IEnumerable<Component> OpenDialogs()
        {
            return EngineLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).Where(IsDialog);
        }
        static IEnumerable<string> Texts(GameObject root)
        {
            return root.GetComponentsInChildren<Component>().Where(c => c is MonoBehaviour && TextMember(c.GetType(), false) != null)
                .Select(c => (c.name, text: GetText(c))).Where(x => !string.IsNullOrEmpty(x.text)).Select(x => x.name + ": " + x.text.Replace("\n", " / "));
        }

        static void ReportDialogs()
        {
            s_SeenDialogs.RemoveWhere(d => d == null || !d.gameObject.activeInHierarchy);
            foreach (Component d in OpenDialogs().ToList())
            {
                if (!s_SeenDialogs.Add(d)) continue;
                s_Shown = true;
                Console.WriteLine("== dialog " + d.GetType().Name + " (" + d.name + ")");
                foreach (string t in Texts(d.gameObject)) Console.WriteLine("   " + t);
            }
        }

        static void Look()
        {
            Console.WriteLine("scene: " + Application.loadedLevelName);
            foreach (Component d in OpenDialogs()) Console.WriteLine("dialog: " + d.GetType().Name + " (" + d.name + ")");
            foreach (GameObject root in EngineLoop.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy))
                foreach (string t in Texts(root)) Console.WriteLine("  " + t);
        }
    }
}
