// Stand-in for the Unity engine (UnityEngine.Rendering): plain replacement so the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum CameraEvent { BeforeImageEffectsOpaque }

    // Records its draws in a list that can be read back; nothing is drawn.
    public class CommandBuffer
    {
        public readonly List<(Renderer renderer, Material material)> Draws = new List<(Renderer, Material)>();
        public void Clear() => Draws.Clear();
        public void DrawRenderer(Renderer renderer, Material material) => Draws.Add((renderer, material));
        public void Dispose() => Draws.Clear();
    }
}
