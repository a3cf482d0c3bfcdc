// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        public int shortNameHash => m_Hash;
    }

    // Keeps parameters by name and the state last played; it animates nothing.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        AnimatorStateInfo m_State;
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;

        public void SetInteger(string name, int value) => m_Ints[name] = value;
        public int GetInteger(string name) => m_Ints.TryGetValue(name, out int v) ? v : 0;
        /// <summary>
        /// Layer and normalized time are ignored and one state is kept for all layers, while Unity
        /// tracks a state for each layer.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => m_State = new AnimatorStateInfo { m_Hash = stateNameHash };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State;
    }

    // Holds the main module's settings and whether it is playing.
    public class ParticleSystem : Component
    {
        float m_StartDelay;
        bool m_PlayOnAwake = true;
        public bool isPlaying { get; private set; }

        internal override void Added() { isPlaying = m_PlayOnAwake; }
        public MainModule main => new MainModule(this);
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false; }

        public struct MainModule
        {
            readonly ParticleSystem m_Ps;
            internal MainModule(ParticleSystem ps) { m_Ps = ps; }
            public float startDelayMultiplier { get => m_Ps.m_StartDelay; set => m_Ps.m_StartDelay = value; }
            public bool playOnAwake { get => m_Ps.m_PlayOnAwake; set => m_Ps.m_PlayOnAwake = value; }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        /// <summary>
        /// Empty: there are no trail points to erase here, unlike Unity's, which clears the trail.
        /// </summary>
        public void Clear() { }
    }

    public class Projector : Behaviour
    {
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public float orthographicSize = 10f;
        public int ignoreLayers;
    }

    public class AudioListener : Behaviour { }

    public class Rigidbody : Component { }

    // Only named by the ad SDK's callback interfaces.
    public class AndroidJavaObject { }
}
