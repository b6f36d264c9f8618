// Stand-in for Unity's plain engine components (SpriteRenderer, BoxCollider2D, ParticleSystem, Animation, Animator): they hold their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public sealed class BoxCollider2D : Behaviour { }

    // Plays for a second of game time from when it is enabled.
    public sealed class ParticleSystem : Component
    {
        double m_StartTime = double.NaN;

        public bool isStopped { get { return double.IsNaN(m_StartTime) || Engine.s_Time >= m_StartTime + 1; } }

        void OnEnable() { m_StartTime = Engine.s_Time; }
        void OnDisable() { m_StartTime = double.NaN; }
    }

    public sealed class AnimationClip : Object
    {
        // Stand-in: settable, so the host can give a clip its length.
        public float length = 1f;
    }

    // Clips are looked up by name; a name the component has not seen yet gets a clip of the default length, as the
    // scene file would have supplied one.
    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        string m_Playing;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool isPlaying { get { return m_Playing != null; } }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationClip c in m_Clips) if (c != null && c.name == name) return c;
            AnimationClip clip = new AnimationClip { name = name };
            m_Clips.Add(clip);
            return clip;
        }

        public bool Play()
        {
            if (m_Clip == null) return false;
            m_Playing = m_Clip.name;
            return true;
        }

        public bool Play(string animation)
        {
            m_Playing = GetClip(animation).name;
            return true;
        }
    }

    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }
}
