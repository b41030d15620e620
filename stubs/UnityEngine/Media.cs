// Stand-in for the Unity engine, not the engine: sound, animation, colliders and UI are plain records
// of what was played, triggered or set, so that play/ can show them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        /// <summary>
        /// Records the clip and ignores volumeScale, whereas Unity plays the clip scaled by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(clip);
        }

        public void Play()
        {
            // Only sets the flag, which stays true here; in Unity, isPlaying turns false once a
            // non-looping clip ends.
            isPlaying = true;
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }
}

namespace UnityEngine.Animations
{
    internal class Namespace { }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void RemoveAllListeners()
            {
                listeners.Clear();
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
