// Small replacement for the FairyGUI library: the host's side of the UI, used by the start program
// and tests, not by the game. Shows what is on screen as text, clicks objects by path, sends keys,
// and runs the per-frame work (window OnUpdate, tweens) from Host.FrameUpdate.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public static class UIHost
    {
        internal static readonly List<UIPanel> panels = new List<UIPanel>();

        /// <summary>Subscribes the frame work to Host.FrameUpdate (once, even if called again).</summary>
        internal static void Hook()
        {
            Host.FrameUpdate -= OnFrame;
            Host.FrameUpdate += OnFrame;
        }

        static void OnFrame()
        {
            foreach (Window w in GRoot.inst.windows) w.RunUpdate();
            GTweener.UpdateAll(Host.FrameTime);
        }

        /// <summary>Forgets every window, package, panel, tween, key listener and the loader extension.</summary>
        public static void Reset()
        {
            GRoot.Reset();
            Stage.Reset();
            GTweener.Reset();
            UIPackage.RemoveAll();
            panels.Clear();
            UIObjectFactory.loaderType = typeof(GLoader);
        }

        public static void KeyDown(KeyCode key)
        {
            var context = new EventContext();
            context.inputEvent.keyCode = key;
            Stage.inst.onKeyDown.Call(context);
        }

        static List<UIPanel> LivePanels()
        {
            panels.RemoveAll(p => p == null);
            return panels.Where(p => p.enabled && p.gameObject.activeInHierarchy && p.builtUI != null).ToList();
        }

        /// <summary>Shown windows (bottom to top) and live active panels as an indented tree.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (Window w in GRoot.inst.windows)
            {
                sb.Append("window ").Append(w.GetType().Name).Append(" (").Append(w.gameObjectName).Append(')');
                if (w.modal) sb.Append(" [modal]");
                if (w.scaleX != 1 || w.scaleY != 1) sb.Append(" scale=").Append(Num(w.scaleX));
                sb.Append('\n');
                if (w.contentPane != null) DumpChildren(sb, w.contentPane, 1);
            }
            foreach (UIPanel p in LivePanels())
            {
                Vector3 pos = p.transform.position;
                sb.Append("panel ").Append(p.gameObject.name);
                if (p.transform.parent != null) sb.Append(" on ").Append(p.transform.parent.name);
                sb.Append(" at (").Append(Num(pos.x)).Append(", ").Append(Num(pos.y)).Append(", ").Append(Num(pos.z)).Append("): ")
                  .Append(p.packageName).Append('/').Append(p.componentName).Append('\n');
                DumpChildren(sb, p.builtUI, 1);
            }
            return sb.ToString();
        }

        static void DumpChildren(StringBuilder sb, GComponent com, int depth)
        {
            for (int i = 0; i < com.numChildren; i++)
            {
                GObject c = com.GetChildAt(i);
                sb.Append(' ', depth * 2);
                if (com is GList) sb.Append('[').Append(i).Append("] ");
                sb.Append(c.name).Append(Describe(c));
                if (!c.visible) { sb.Append(" [hidden]\n"); continue; }
                sb.Append('\n');
                if (c is GComponent cc) DumpChildren(sb, cc, depth + 1);
            }
        }

        static string Describe(GObject o)
        {
            switch (o)
            {
                case GTextField t: return ": \"" + t.text + "\"";
                case GProgressBar p: return ": progress " + Num(p.value) + "/" + Num(p.max);
                case GButton b: return ": button" + (b.title != null ? " \"" + b.title + "\"" : "");
                case GList l: return ": list (" + l.numChildren + " items)";
                case GLoader l:
                    return ": loader " + (l.url ?? "") + (string.IsNullOrEmpty(l.url) ? "" : l.loadFailed ? " (failed)" : l.texture == null ? " (loading)" : "");
                case GImage _: return ": image";
                default: return "";
            }
        }

        static string Num(double v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

        /// <summary>Fires onClick of the shown object at the path (then of its parents, as the event
        /// bubbles). Returns false when nothing shown and clickable matches.</summary>
        public static bool Click(string path)
        {
            GObject target = Find(path);
            if (target == null) return false;
            var chain = new List<GObject>();
            for (GObject o = target; o != null; o = o.parent) chain.Add(o);
            foreach (GObject o in chain)
                if (o.hasClickListener) o.onClick.Call();
            return true;
        }

        /// <summary>The shown, visible object at a path of child names separated by '/', starting at a
        /// window's or panel's content (the first part may name the window class, its gameObjectName or
        /// the panel's GameObject); a number picks a list item. A single name is also looked for
        /// anywhere. Windows under a modal window are not reachable.</summary>
        public static GObject Find(string path)
        {
            string[] parts = path.Split('/');
            var roots = new List<KeyValuePair<string[], GComponent>>();
            List<Window> wins = GRoot.inst.windows.ToList();
            int firstReachable = wins.FindLastIndex(w => w.modal);
            for (int i = wins.Count - 1; i >= 0 && i >= firstReachable; i--)
                if (wins[i].contentPane != null)
                    roots.Add(new KeyValuePair<string[], GComponent>(new[] { wins[i].GetType().Name, wins[i].gameObjectName }, wins[i].contentPane));
            foreach (UIPanel p in LivePanels())
                roots.Add(new KeyValuePair<string[], GComponent>(new[] { p.gameObject.name }, p.builtUI));

            foreach (var r in roots)
            {
                if (!r.Value.visible) continue;
                GObject found = Walk(r.Value, parts, 0) ?? (r.Key.Contains(parts[0]) ? Walk(r.Value, parts, 1) : null);
                if (found != null) return found;
            }
            if (parts.Length == 1)
                foreach (var r in roots)
                {
                    GObject found = r.Value.visible ? Search(r.Value, parts[0]) : null;
                    if (found != null) return found;
                }
            return null;
        }

        static GObject Walk(GObject current, string[] parts, int start)
        {
            for (int i = start; i < parts.Length && current != null; i++)
            {
                GComponent com = current as GComponent;
                if (com == null) return null;
                if (com is GList && int.TryParse(parts[i], out int index))
                    current = index >= 0 && index < com.numChildren ? com.GetChildAt(index) : null;
                else
                    current = com.GetChild(parts[i]);
                if (current != null && !current.visible) return null;
            }
            return current;
        }

        static GObject Search(GComponent com, string childName)
        {
            for (int i = 0; i < com.numChildren; i++)
            {
                GObject c = com.GetChildAt(i);
                if (!c.visible) continue;
                if (c.name == childName) return c;
                if (c is GComponent cc && (c = Search(cc, childName)) != null) return c;
            }
            return null;
        }
    }
}
