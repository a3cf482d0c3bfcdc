// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    // A plain holder: what the code sets, it reads back; nothing is drawn. Camera.main is the enabled
    // camera on an active object tagged MainCamera.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;
        readonly List<(CameraEvent evt, CommandBuffer buffer)> m_Buffers = new List<(CameraEvent, CommandBuffer)>();
        Shader m_Replacement;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (!go.activeInHierarchy || go.m_Tag != "MainCamera") continue;
                    foreach (Component c in go.m_Components)
                        if (c is Camera cam && cam.enabled && Alive(cam)) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// The replacement tag is ignored and nothing is drawn with the shader; Unity uses the tag
        /// to choose which subshaders replace others.
        /// </summary>
        public void SetReplacementShader(Shader shader, string replacementTag) => m_Replacement = shader;
        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) => m_Buffers.Add((evt, buffer));
        public void RemoveAllCommandBuffers() => m_Buffers.Clear();
        public CommandBuffer[] GetCommandBuffers(CameraEvent evt) => m_Buffers.FindAll(b => b.evt == evt).ConvertAll(b => b.buffer).ToArray();
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    // Keeps the image file's bytes; the size comes from the PNG or JPEG header.
    public class Texture2D : Texture
    {
        internal byte[] m_Data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal static Texture2D FromBytes(byte[] data)
        {
            var t = new Texture2D(0, 0) { m_Data = data };
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P')
            {
                t.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                t.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            else if (data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
                    if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
                    {
                        t.height = (data[i + 5] << 8) | data[i + 6];
                        t.width = (data[i + 7] << 8) | data[i + 8];
                        break;
                    }
            }
            return t;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is ignored here, while Unity's sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Shader shader { get; private set; }
    }

    public class MeshFilter : Component { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
}
