// Stand-in for the Unity engine's media and UI components (audio, animation, particles, renderers,
// art assets, UnityEngine.UI and TextMeshPro): they only record their state, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class HideInInspectorAttribute : Attribute { }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class GUISkin : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>How many one-shot sounds were played.</summary>
        public int oneShots { get; private set; }

        /// <summary>
        /// isPlaying stays true from Play until Stop, even with no clip, whereas Unity clears it
        /// once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots++;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>The last trigger set.</summary>
        public string trigger { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => trigger = name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class MeshRenderer : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
