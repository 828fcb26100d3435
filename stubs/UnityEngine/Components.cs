// Stand-in for UnityEngine's components and assets (Unity 4 API as the game calls it): renderers and their
// materials, textures, sounds, meshes, colliders with their bounds and ray tests, rigidbodies, texts, the
// perspective camera and the audio source. Nothing is drawn or heard: state is kept, sounds are printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Mesh : Object
    {
        /// <summary>
        /// A new mesh starts here as a unit quad, with four corners around the origin in the z=0
        /// plane; a new Unity mesh has no vertices.
        /// </summary>
        Vector3[] points = { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        Mesh meshInstance;
        public Mesh mesh { get => meshInstance ??= new Mesh { name = gameObject.name }; set => meshInstance = value; }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
        internal Material Copy()
        {
            var m = (Material)MemberwiseClone();
            m.colors = new Dictionary<string, Color>(colors);
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material materialInstance;
        internal bool visible;
        public Material material { get => materialInstance ??= new Material(); set => materialInstance = value; }
        public bool isVisible => visible;
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIElement : Behaviour { }

    // A text drawn over the screen; its transform's x and y are viewport coordinates (0..1).
    public class GUIText : GUIElement
    {
        public string text = "";
        Material materialInstance;
        public Material material { get => materialInstance ??= new Material(); set => materialInstance = value; }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract (Vector3 min, Vector3 max) Bounds();
        /// <summary>
        /// Tests the ray against the collider's world axis-aligned bounds with the slab method, so
        /// a rotated box answers for its enclosing box and not for its oriented shape as in Unity;
        /// a ray that starts inside gets distance 0.
        /// </summary>
        internal virtual bool Hit(Ray ray, out float distance)
        {
            var (min, max) = Bounds();
            float near = float.MinValue, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return false;
            distance = Math.Max(near, 0);
            return true;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || destroyed || !gameObject.activeInHierarchy || !Hit(ray, out float d) || d > distance) return false;
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override (Vector3, Vector3) Bounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                var p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override (Vector3, Vector3) Bounds()
        {
            float r = WorldRadius;
            var r3 = new Vector3(r, r, r);
            return (WorldCenter - r3, WorldCenter + r3);
        }
        internal override bool Hit(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - c;
            if (disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) t = -b + Mathf.Sqrt(disc);
            distance = Math.Max(t, 0);
            return t >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
    }

    // A perspective camera looking along its forward axis (+z unrotated), vertical field of view in degrees.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public static Camera main => Player.MainCamera();
        /// <summary>
        /// Read-only here and always the screen's width over height; Unity also lets the game set
        /// its own aspect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        float TanHalf => Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);

        Vector3 ScreenDirection(Vector3 p) => new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation * ScreenDirection(p));
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * (ScreenDirection(p) * p.z);
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }

        // Whether a box of the given centre and half size lies, at least in part, inside the view.
        internal bool Sees(Vector3 center, Vector3 extent)
        {
            var l = Quaternion.Inverse(transform.rotation) * (center - transform.position);
            if (l.z + extent.z < nearClipPlane) return false;
            float z = Math.Max(l.z, nearClipPlane);
            return Math.Abs(l.x) <= z * TanHalf * aspect + extent.x && Math.Abs(l.y) <= z * TanHalf + extent.y;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        string Clip(AudioClip c) => c == null ? "-" : c.name;
        /// <summary>
        /// isPlaying stays true until Pause or Stop, since no clip ever ends here; in Unity it
        /// turns false when a non-looping clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; Player.Print($"music play {Clip(clip)}"); }
        public void Pause() { isPlaying = false; Player.Print($"music pause {Clip(clip)}"); }
        public void Stop() { isPlaying = false; Player.Print($"music stop {Clip(clip)}"); }
        public void PlayOneShot(AudioClip shot) { if (shot != null) Player.Print($"sound {shot.name}"); }
    }
}

namespace UnityEngine
{
    // Unity's legacy particles: an emitter whose particles live up to maxEnergy seconds, and an animator that,
    // with autodestruct, destroys its object once the particles are spent. Nothing is drawn.
    public class ParticleEmitter : Component
    {
        public float maxEnergy = 1f;
        internal float age;
    }

    public class ParticleAnimator : Component
    {
        public bool autodestruct;
    }
}
