// Stand-in for Unity's plain engine components (SpriteRenderer, CanvasGroup, Collider2D, ParticleSystem, Animation, Animator): they hold their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D { }

    // Plays for duration seconds of game time (looping if loop), starting when enabled if playOnAwake.
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        double m_StartTime = double.NaN;

        public bool isPlaying { get { return !double.IsNaN(m_StartTime) && (loop || Engine.s_Time < m_StartTime + duration); } }
        public bool isStopped { get { return !isPlaying; } }

        public void Play() { m_StartTime = Engine.s_Time; }
        public void Stop() { m_StartTime = double.NaN; }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() { Stop(); }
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
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public void SetTrigger(string name) { m_Triggers.Add(name); }
    }
}
