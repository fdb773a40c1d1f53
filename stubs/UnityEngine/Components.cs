// Plain stand-in of the Unity engine: the built-in components, 2D physics, Resources and scenes
// that the game's scripts use. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Vector2 mSize;

        /// <summary>For the host: a blank sprite of this size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            mSize = new Vector2(width, height);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";

        /// <summary>The sprite's size times the world scale, centred on the object.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds tBounds = new Bounds();
                Vector3 tScale = transform.lossyScale;
                tBounds.center = transform.position;
                if (sprite != null)
                    tBounds.size = new Vector3(sprite.mSize.x * Mathf.Abs(tScale.x), sprite.mSize.y * Mathf.Abs(tScale.y), 0f);
                return tBounds;
            }
        }
    }

    /// <summary>Orthographic only.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Unity gives the first enabled camera tagged MainCamera. This stub takes the
                // object that FindGameObjectWithTag gives and does not check that its camera is
                // enabled.
                GameObject tObject = GameObject.FindGameObjectWithTag("MainCamera");
                return tObject == null ? null : tObject.GetComponent<Camera>();
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// The camera's rotation is ignored here, unlike Unity, which converts through the camera's
        /// full transform.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 tEye = transform.position;
            return new Vector3((position.x - tEye.x + HalfWidth) / (2f * HalfWidth) * Screen.width,
                (position.y - tEye.y + orthographicSize) / (2f * orthographicSize) * Screen.height, position.z - tEye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 tEye = transform.position;
            return new Vector3(tEye.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                tEye.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, tEye.z + position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Extents { get { return new Vector2(); } }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform tAt = transform; tAt != null; tAt = tAt.parent)
                {
                    if (tAt.GetComponent<Rigidbody2D>() != null)
                        return tAt.GetComponent<Rigidbody2D>();
                }
                return null;
            }
        }

        /// <summary>Every collider counts as its box, scaled with the object.</summary>
        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position + Vector3.Scale(offset, transform.lossyScale);
            Vector3 b = other.transform.position + Vector3.Scale(other.offset, other.transform.lossyScale);
            Vector2 ea = Vector3.Scale(Extents, transform.lossyScale);
            Vector2 eb = Vector3.Scale(other.Extents, other.transform.lossyScale);
            return Mathf.Abs(a.x - b.x) <= Mathf.Abs(ea.x) + Mathf.Abs(eb.x) && Mathf.Abs(a.y - b.y) <= Mathf.Abs(ea.y) + Mathf.Abs(eb.y);
        }

        internal bool Live { get { return this && enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 Extents { get { return size * 0.5f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        internal Collision2D(Collider2D pOther) { collider = pOther; }
    }

    /// <summary>Velocity and gravity moves, box overlaps and their messages; no bounce.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static bool IsTouching(Collider2D collider1, Collider2D collider2)
        {
            return collider1 != null && collider2 != null && collider1.Live && collider2.Live && collider1.Overlaps(collider2);
        }

        internal static void Simulate(float pDeltaTime)
        {
            List<Collider2D> tColliders = new List<Collider2D>();
            List<Rigidbody2D> tBodies = new List<Rigidbody2D>();
            foreach (GameObject tObject in Engine.Objects)
            {
                Rigidbody2D tBody = tObject.GetComponent<Rigidbody2D>();
                if (tBody != null && tObject.activeInHierarchy)
                {
                    tBody.velocity += gravity * (tBody.gravityScale * pDeltaTime);
                    tObject.transform.position += (Vector3)(tBody.velocity * pDeltaTime);
                }
                foreach (Component tComponent in tObject.mComponents)
                {
                    if (tComponent is Collider2D)
                    {
                        tColliders.Add((Collider2D)tComponent);
                        tBodies.Add(((Collider2D)tComponent).attachedRigidbody);
                    }
                }
            }
            for (int i = 0; i < tColliders.Count; i++)
            {
                for (int j = i + 1; j < tColliders.Count; j++)
                {
                    Collider2D a = tColliders[i];
                    Collider2D b = tColliders[j];
                    // Two colliders of one body, or two without one, never meet.
                    if (tBodies[i] == tBodies[j])
                        continue;
                    Engine.Contact(a, b, IsTouching(a, b));
                }
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;

        public void Play()
        {
            Debug.Log("AudioSource.Play " + (clip == null ? "(no clip)" : clip.name) + " pitch " + pitch + " volume " + volume);
        }
    }

    /// <summary>Emits particles at its position that live for a while; scripts may move them.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            internal float mAge;
        }

        public struct MainModule
        {
            internal ParticleSystem mSystem;
            public int maxParticles { get { return mSystem.maxParticles; } set { mSystem.maxParticles = value; } }
        }

        /// <summary>
        /// Defaults of 100 particles, 20 a second and 1 second of life differ from Unity's 1000, 10
        /// and 5.
        /// </summary>
        public int maxParticles = 100;
        public float rateOverTime = 20f;
        public float lifetime = 1f;
        List<Particle> mParticles = new List<Particle>();
        float mToEmit;

        public MainModule main { get { MainModule tMain = new MainModule(); tMain.mSystem = this; return tMain; } }

        public int GetParticles(Particle[] particles)
        {
            int tCount = Math.Min(particles.Length, mParticles.Count);
            mParticles.CopyTo(0, particles, 0, tCount);
            return tCount;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            mParticles = new List<Particle>(particles).GetRange(0, size);
        }

        void Update()
        {
            for (int i = mParticles.Count - 1; i >= 0; i--)
            {
                Particle tParticle = mParticles[i];
                tParticle.mAge += Time.deltaTime;
                mParticles[i] = tParticle;
                if (tParticle.mAge >= lifetime)
                    mParticles.RemoveAt(i);
            }
            for (mToEmit += rateOverTime * Time.deltaTime; mToEmit >= 1f; mToEmit -= 1f)
            {
                if (mParticles.Count < maxParticles)
                {
                    Particle tParticle = new Particle();
                    // A particle stays where it was emitted in this stub, while Unity's particles
                    // move off at their start speed.
                    tParticle.position = transform.position;
                    mParticles.Add(tParticle);
                }
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.Load(path); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object tAsset = Engine.Load(path);
            return systemTypeInstance.IsInstanceOfType(tAsset) ? tAsset : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, as Unity's single-mode load.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        event UnityAction mCalls;
        public void AddListener(UnityAction call) { mCalls += call; }
        public void Invoke() { if (mCalls != null) mCalls(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        event UnityAction<T0> mCalls;
        public void AddListener(UnityAction<T0> call) { mCalls += call; }
        public void Invoke(T0 arg0) { if (mCalls != null) mCalls(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = string.Empty;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}
