// Stand-in for the Unity engine's rendering, audio and particle components. Nothing is drawn or heard;
// the state the scripts set is kept so the host and tests can read it.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
    }

    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length { get { return 0; } }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1;
        public bool playOnAwake;
        private bool m_Playing;
        private float m_StartTime;

        /// <summary>A looping source plays until stopped; another plays for its clip's length.</summary>
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.unscaledTime - m_StartTime < clip.length); }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop() { m_Playing = false; }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Loop = true;
        private bool m_Prewarm;

        /// <summary>Reads and writes the particle system it came from, like the engine's module.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public bool prewarm
            {
                get { return m_System.m_Prewarm; }
                set { m_System.m_Prewarm = value; }
            }
        }

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Play(bool withChildren) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { m_Playing = false; }
        public void Clear() { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }
}
