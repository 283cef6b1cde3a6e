// Stand-in for Unity 4's UnityEngine (the engine is not on any registry): cameras, and plain state for what Unity would
// draw, play or animate. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    // orthographic, looking along its forward axis; its view fills the screen
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return System.Array.Find(FindObjectsOfType<Camera>(), c => c.gameObject.tag == "MainCamera"); }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        // a copy for this renderer on first use, as in Unity
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        // the object's box
        public Bounds bounds
        {
            get { return Physics2D.Box(this); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored here; Unity's Texture2D keeps them as its width and height.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }
    }

    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // plays in real time, so also while the game is paused
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float maxDistance = 500f;
        public bool loop;
        float playedAt = -1f;

        public bool isPlaying
        {
            get { return playedAt >= 0f && (loop || Time.realtimeSinceStartup < playedAt + clip.length); }
        }

        public void Play()
        {
            playedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playedAt = -1f;
        }
    }

    public enum WrapMode
    {
        Default,
        Loop
    }

    public class AnimationState
    {
        public int layer;
        public WrapMode wrapMode;
        public float weight;
    }

    // the states by clip name, without playing anything
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown clip name gets a new empty state here, where Unity gives null.
                if (!states.ContainsKey(name))
                    states[name] = new AnimationState();
                return states[name];
            }
        }

        /// <summary>
        /// This does nothing here; Unity plays the default clip.
        /// </summary>
        public void Play()
        {
        }

        public void Blend(string animation)
        {
            this[animation].weight = 1f;
        }
    }
}
