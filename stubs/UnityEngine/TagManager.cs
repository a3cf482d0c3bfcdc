// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }

    // Reads the layer and tag names from ProjectSettings/TagManager.asset (Unity's YAML layout:
    // "tags:" and "layers:" followed by "- name" items, one layer per index).
    internal static class TagManager
    {
        static string s_Path;
        static string[] s_Layers;
        static HashSet<string> s_Tags;
        static readonly string[] BuiltInTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };

        internal static string[] Layers { get { Load(); return s_Layers; } }
        internal static bool IsTag(string tag) { if (System.Array.IndexOf(BuiltInTags, tag) >= 0) return true; Load(); return s_Tags.Contains(tag); }

        static void Load()
        {
            string file = Path.Combine(Host.RootPath, "ProjectSettings", "TagManager.asset");
            if (file == s_Path) return;
            s_Layers = new string[32];
            s_Tags = new HashSet<string>(BuiltInTags);
            string section = null;
            int index = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (!line.StartsWith("-"))
                {
                    section = line.StartsWith("tags:") ? "tags" : line.StartsWith("layers:") ? "layers" : null;
                    continue;
                }
                string item = line.Substring(1).Trim();
                if (section == "tags" && item.Length > 0) s_Tags.Add(item);
                else if (section == "layers" && index < 32) s_Layers[index++] = item;
            }
            s_Path = file;
        }
    }
}
