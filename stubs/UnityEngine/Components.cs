// Stand-in for Unity's built-in components (UnityEngine): camera projection and rendering, textures
// with real pixels, colliders with Physics.Raycast and OnTriggerEnter, the Animator with clips and
// animation events, audio (printed by clip name), CanvasGroup, and scene loading. A renderer is not
// rebuilt: a camera renders its background colour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Objects
            .Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>())
            .FirstOrDefault(c => c != null && c.enabled);

        private float Aspect => targetTexture != null ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height;
        private float TanHalfFov => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (2f * position.x / Screen.width - 1f) * TanHalfFov * Aspect;
            float y = (2f * position.y / Screen.height - 1f) * TanHalfFov;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = local.x / local.z / (TanHalfFov * Aspect);
            float y = local.y / local.z / TanHalfFov;
            return new Vector3((x + 1f) / 2f * Screen.width, (y + 1f) / 2f * Screen.height, local.z);
        }

        /// <summary>
        /// Only the background colour is written into the target texture, and with no target
        /// texture nothing happens here. Unity draws the scene's renderers as well, and renders to
        /// the screen when there is no target.
        /// </summary>
        public void Render() => targetTexture?.Fill(backgroundColor);
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            // Format and mip chain are ignored: every texture here keeps one Color32 per pixel and
            // no mip levels, whatever format Unity would use.
            pixels = new Color32[width * height];
        }

        /// <summary>
        /// Rows bottom first, as Unity stores them.
        /// </summary>
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();
        /// <summary>
        /// Apply does nothing here, since the pixels live only in this array; in Unity it uploads
        /// the changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// Copies from RenderTexture.active into this texture at (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture active = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = active.pixels[((int)source.y + y) * active.width + (int)source.x + x];
        }
    }

    public class RenderTexture : Texture
    {
        internal Color32[] pixels;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>
        /// Create only returns true; Unity creates the GPU texture here, while in this stub the
        /// pixel array already exists from the constructor.
        /// </summary>
        public bool Create() => true;

        internal void Fill(Color color)
        {
            Color32 c = color;
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = c;
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public Material material => ownMaterial ?? (ownMaterial = new Material { name = name + " material" });
    }

    public class ParticleSystemRenderer : Renderer { }

    public struct Bounds
    {
        public Vector3 center;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    /// <summary>
    /// A collider's world shape: a box (axis-aligned, rotation ignored) or a sphere, both scaled.
    /// </summary>
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        internal abstract Vector3 WorldCenter { get; }
        public Bounds bounds => new Bounds { center = WorldCenter };
        internal abstract bool Raycast(Ray ray, out float distance);
        internal abstract Vector3 ClosestPoint(Vector3 point);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        private Vector3 Min => WorldCenter - Vector3.Scale(size, transform.lossyScale) / 2f;
        private Vector3 Max => WorldCenter + Vector3.Scale(size, transform.lossyScale) / 2f;

        internal override bool Raycast(Ray ray, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            Vector3 min = Min, max = Max;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            // A ray that starts inside the box hits it at distance 0 here, because near starts at
            // 0. Unity's Physics.Raycast does not report a collider that contains the ray's
            // origin.
            distance = near;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 min = Min, max = Max;
            return new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        private Vector3 Center => WorldCenter;
        private float Radius => radius * Math.Max(transform.lossyScale.x, Math.Max(transform.lossyScale.y, transform.lossyScale.z));

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 toCenter = Center - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float squaredMiss = Vector3.Dot(toCenter, toCenter) - along * along;
            float r = Radius;
            distance = 0f;
            if (squaredMiss > r * r)
                return false;
            float inside = (float)Math.Sqrt(r * r - squaredMiss);
            // From inside the sphere the ray hits at its exit point (along + inside); Unity
            // reports no hit for a collider that contains the origin.
            distance = along - inside >= 0 ? along - inside : along + inside;
            return distance >= 0;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 offset = point - Center;
            return offset.magnitude <= Radius ? point : Center + offset.normalized * Radius;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        private static List<Collider> LiveColliders() => Engine.Objects
            .Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Collider>())
            .Where(c => c.enabled && !c.destroyed)
            .ToList();

        /// <summary>
        /// The nearest enabled collider the ray meets within maxDistance; triggers count too, as
        /// with Unity's default settings.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in LiveColliders())
            {
                if (collider.Raycast(ray, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) };
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects when a collider first overlaps a trigger.
        /// </summary>
        internal static void UpdateTriggers()
        {
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit, which
            // this stub never raises.
            List<Collider> colliders = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c != trigger && c.gameObject != trigger.gameObject))
                {
                    // As in Unity, one of the two needs a Rigidbody.
                    if (trigger.GetComponent<Rigidbody>() == null && other.GetComponent<Rigidbody>() == null)
                        continue;
                    Vector3 probe = other.ClosestPoint(trigger.WorldCenter);
                    if (Vector3.Distance(trigger.ClosestPoint(probe), probe) > 1e-4f)
                        continue;
                    now.Add((trigger, other));
                    if (!overlaps.Contains((trigger, other)))
                    {
                        Engine.SendMessage(trigger.gameObject, "OnTriggerEnter", other);
                        Engine.SendMessage(other.gameObject, "OnTriggerEnter", trigger);
                    }
                }
            }
            overlaps = now;
        }
    }

    public struct AnimatorStateInfo
    {
        public int tagHash;

        public AnimatorStateInfo(int tagHash) { this.tagHash = tagHash; }
    }

    public struct AnimationEvent
    {
        public float time;
        public string functionName;

        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    /// <summary>
    /// Plays clips the host gives it (name, length, events). The first clip is the default, which
    /// plays on enable. Play restarts a clip unless it is the one still running; as time passes,
    /// each event calls its method on the object's scripts.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        private class Clip
        {
            public string name;
            public float length;
            public AnimationEvent[] events;
        }

        [SerializeField] private List<Clip> clips = new List<Clip>();
        private Clip current;
        private float clipTime;
        private int eventsFired;

        public void AddClip(string name, float length, params AnimationEvent[] events)
        {
            clips.Add(new Clip { name = name, length = length, events = events.OrderBy(e => e.time).ToArray() });
        }

        public void Play(string stateName)
        {
            Clip clip = clips.FirstOrDefault(c => c.name == stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            if (clip == current && clipTime < clip.length)
                return;
            StartClip(clip);
        }

        /// <summary>
        /// layerIndex is ignored, so any clip of that name counts, whereas Unity looks only in the
        /// given layer.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => clips.Any(c => StringToHash(c.name) == stateID);

        public void StopPlayback() { }

        internal void Restart()
        {
            if (clips.Count > 0)
                StartClip(clips[0]);
        }

        private void StartClip(Clip clip)
        {
            current = clip;
            clipTime = 0f;
            eventsFired = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (current == null)
                return;
            Clip clip = current;
            // Clip time stops at the clip's length, so a clip never loops and its events fire once
            // per start; Unity repeats looping clips and their events.
            clipTime = Math.Min(clipTime + deltaTime, clip.length);
            while (current == clip && enableCalled && eventsFired < clip.events.Length && clip.events[eventsFired].time <= clipTime)
                Engine.SendMessage(gameObject, clip.events[eventsFired++].functionName);
        }

        /// <summary>
        /// CRC-32 of the name, as Unity's hash.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        /// <summary>
        /// Volume and volumeScale are ignored and nothing is played; only the clip name is printed.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Print("sound: " + clip?.name);
        public void Play() => Engine.Print("music: " + clip?.name);
    }

    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        public float alpha { get { return groupAlpha; } set { groupAlpha = Mathf.Clamp01(value); } }
    }

    public class AsyncOperation : CustomYieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public override bool keepWaiting => !isDone;
    }

    /// <summary>
    /// Downloads in the background; a coroutine waits on it through keepWaiting.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task<HttpResponseMessage> request;

        public WWW(string url)
        {
            request = client.GetAsync(url);
        }

        public override bool keepWaiting => !request.IsCompleted;

        public string error
        {
            get
            {
                if (request.IsFaulted)
                    return request.Exception.InnerException?.Message;
                return request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
            }
        }

        public string text => request.Result.Content.ReadAsStringAsync().Result;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is swapped at the end of the frame: the old objects (not the persistent ones)
        /// are destroyed and the host builds the new ones.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestSceneLoad(sceneName);
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// This agent holds only its stopping distance and moves nothing, whereas Unity's NavMeshAgent
    /// steers its object over the NavMesh.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float stoppingDistance;
    }

    public class NavMeshObstacle : Behaviour { }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveListener(Action call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (Action listener in listeners.ToList())
                listener();
        }
    }
}
