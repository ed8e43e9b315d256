// Stand-in for Unity's built-in components: sprites, audio (timed, never heard), the animator (states
// with a length and an optional animation event, given by the host), 2D box colliders and the UI's
// Text, Image and Button.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays for the clip's length of real time, unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && enabled && clip != null && (loop || Engine.unscaledTime - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Engine.unscaledTime;
        }

        public void Stop() => playing = false;
        public void Pause() => playing = false;
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        // Host side: the state played when the object is enabled, and each state's length and event.
        public string entryState;
        public readonly Dictionary<string, (float length, string animationEvent)> states = new Dictionary<string, (float, string)>();
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        string state;
        float stateTime;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;

        // A state plays once; at its end its event is sent to the object's scripts.
        internal void Advance()
        {
            if (!enabled || state == null || !states.TryGetValue(state, out var s))
            {
                return;
            }
            stateTime += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (stateTime >= s.length)
            {
                state = null;
                if (s.animationEvent != null)
                {
                    gameObject.SendMessage(s.animationEvent);
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
