// Engine stand-in: the built-in components and assets that the scripts use. Animation plays a clip
// over its length in frame time; nothing is drawn or heard, and audio logs what it plays.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    [Serializable]
    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [SerializeField]
        private List<AnimationState> _states = new List<AnimationState>();
        private bool _playing;
        private float _time;

        public bool isPlaying { get { return _playing; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            _states.Add(new AnimationState { clip = clip, name = newName });
        }

        public bool Play()
        {
            if (clip == null && _states.Count > 0)
                clip = _states[0].clip;
            if (clip == null)
                return false;
            _playing = true;
            return true;
        }

        public void Stop()
        {
            _playing = false;
            _time = 0;
        }

        public void Rewind()
        {
            _time = 0;
        }

        public IEnumerator GetEnumerator()
        {
            return _states.GetEnumerator();
        }

        void OnEnable()
        {
            if (playAutomatically && clip != null)
                Play();
        }

        void Update()
        {
            if (!_playing)
                return;
            AnimationState state = _states.Find(s => s.clip == clip);
            _time += Time.deltaTime * (state != null ? state.speed : 1f);
            if (_time >= clip.length)
                Stop();
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    /// <summary>
    /// Unity's Material is built from a shader or another material; this one takes no arguments,
    /// has no shader, and holds only the values set on it.
    /// </summary>
    public class Material : Object
    {
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public void SetColor(string property, Color color) { _colors[property] = color; }
        public Color GetColor(string property) { return _colors.TryGetValue(property, out Color c) ? c : new Color(1, 1, 1, 1); }
        public void SetTexture(string property, Texture texture) { _textures[property] = texture; }
        public Texture GetTexture(string property) { return _textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetTextureOffset(string property, Vector2 offset) { _offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { return _offsets.TryGetValue(property, out Vector2 o) ? o : new Vector2(0, 0); }
    }

    /// <summary>Each renderer gets its own material on first use, as renderer.material does.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material _material;

        public Material material
        {
            // Unity copies the shared material on first read; here there is no shared material, so
            // the first read makes an empty Material.
            get { return _material ?? (_material = new Material()); }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                // Unity returns only a camera tagged MainCamera; here any enabled camera on an
                // active object counts, and the first one in Engine.all's order wins.
                foreach (GameObject go in Engine.all)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.activeInHierarchy)
                        return c;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// No physics runs here, unlike Unity: velocity and useGravity are only stored and never move
    /// the object.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;

        public void Play()
        {
            if (clip != null && !mute)
                Debug.Log("[audio] " + clip.name + (loop ? " (loop)" : string.Empty));
        }

        public void PlayOneShot(AudioClip shot)
        {
            if (shot != null && !mute)
                Debug.Log("[audio] " + shot.name);
        }
    }
}
