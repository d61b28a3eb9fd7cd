// Stand-in for the Unity engine, not the engine: what only draws or sounds is plain data here. Each
// sound that plays prints one line, "sound: <object name>".
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName;
        [SerializeField] Material mMaterial;

        public Material material { get => mMaterial ??= new Material(); set => mMaterial = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
        [SerializeField] bool mPlaying;

        public bool isPlaying => mPlaying;
        public void Play() { mPlaying = true; }
        public void Stop() { mPlaying = false; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Animator : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        internal bool mPlayOnWake;

        /// <summary>A clone plays when it wakes.</summary>
        internal override void OnWake()
        {
            if (mPlayOnWake)
                Play();
        }

        public void Play()
        {
            Console.WriteLine("sound: " + name);
        }

        /// <summary>
        /// Stop does nothing in this stub; in Unity it stops the source's playback.
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// The clip is ignored and the source's own name is printed; Unity plays the given clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
