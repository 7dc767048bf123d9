// Engine stand-in: the plain parts. Animator keeps its parameters and plays nothing; AudioSource
// keeps clip, volume and what it played; no rendering and no physics simulation: Physics answers
// raycasts with no hit (unless the host switches on Host.Raycasts) and OverlapSphere with the
// colliders whose objects lie within the radius.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<AvatarIKGoal, (Vector3 pos, float posWeight)> ik = new Dictionary<AvatarIKGoal, (Vector3, float)>();
        readonly Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();

        public float speed { get; set; } = 1f;

        T Get<T>(string name) => parameters.TryGetValue(name, out var v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// The damp time and delta time are ignored and the value is set at once, whereas Unity
        /// moves the parameter toward it over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) => parameters[name] = value;

        /// <summary>A trigger is a bool that stays set until it is reset (nothing consumes it here).</summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;

        public void SetLayerWeight(int layerIndex, float weight) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
        public bool IsInTransition(int layerIndex) => false;
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime) { }

        (Vector3 pos, float posWeight) Ik(AvatarIKGoal goal) => ik.TryGetValue(goal, out var v) ? v : (Vector3.zero, 0f);
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { var v = Ik(goal); v.pos = goalPosition; ik[goal] = v; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { var v = Ik(goal); v.posWeight = value; ik[goal] = v; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => Ik(goal).pos;
        public float GetIKPositionWeight(AvatarIKGoal goal) => Ik(goal).posWeight;
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }

        /// <summary>The bone of a humanoid: a child object named after it, made when first asked for.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (!bones.TryGetValue(humanBoneId, out var bone) || !bone)
            {
                bone = new GameObject(humanBoneId.ToString()).transform;
                bone.SetParent(transform, false);
                bones[humanBoneId] = bone;
            }
            return bone;
        }
    }

    /// <summary>Nothing plays, so no state is ever the current one.</summary>
    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => false;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }
    public enum HumanBodyBones { LeftShoulder = 11, LeftLowerArm = 15, RightLowerArm = 16 }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        internal readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, since no clip ever ends here; in Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) played.Add(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        /// <summary>
        /// Plays and records nothing, whereas Unity makes a temporary object with an AudioSource at
        /// the point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var all = Object.FindObjectsOfType<Camera>();
                // Falls back to any camera when none is tagged MainCamera, where Unity returns
                // null.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
        /// <summary>
        /// Returns the point unchanged, whereas Unity maps screen coordinates through the camera's
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public sealed class Light : Behaviour { }
    public sealed class CanvasRenderer : Component { }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Hands out the shared material itself; in Unity, reading material makes and returns a
        /// copy owned by this renderer.
        /// </summary>
        public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public sealed class TextMesh : Component { public string text { get; set; } = ""; }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void CopyPropertiesFromMaterial(Material mat) { mainTexture = mat.mainTexture; color = mat.color; }
    }

    public class Texture : Object
    {
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public bool IsAlive(bool withChildren) => isPlaying;
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionFlags { None = 0 }

    /// <summary>Keeps its settings and the forces it was given; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Adds the vector to velocity at once for every mode, ignoring mass and time step; Unity
        /// applies it at the next physics step and, for Force, scales it by mass and time.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        public void AddTorque(Vector3 torque, ForceMode mode) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// A box at the object's position sized by its scale, whatever the collider's shape; Unity
        /// derives bounds from the actual shape.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public sealed class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class TerrainCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; internal set; } = true;
        /// <summary>
        /// Moves straight through everything and reports no contact, whereas Unity's Move stops at
        /// colliders and sets the flags and isGrounded from them.
        /// </summary>
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
    }

    public sealed class Terrain : Behaviour { public TerrainData terrainData { get; set; } }

    public sealed class SplatPrototype { public Texture2D texture { get; set; } }

    public sealed class TerrainData : Object
    {
        public Vector3 size { get; set; } = new Vector3(500f, 100f, 500f);
        public int alphamapWidth { get; set; } = 512;
        public int alphamapHeight { get; set; } = 512;
        public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
        /// <summary>
        /// All weights are zero, whatever was painted, whereas Unity returns the terrain's stored
        /// alphamap.
        /// </summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height) => new float[height, width, splatPrototypes.Length];
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Cast(ray, out hitInfo, Mathf.Infinity, ~4);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Cast(ray, out hitInfo, maxDistance, ~4);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Cast(ray, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Cast(new Ray(origin, direction), out hitInfo, maxDistance, ~4);

        /// <summary>Off unless the host sets Host.Raycasts: then a ray hits the nearest enabled collider
        /// box (Collider.bounds) of the mask within maxDistance; as in Unity, not one it starts inside.</summary>
        internal static bool castRays;

        static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            if (!castRays) return false;
            float best = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float[] lo = { b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z };
                float[] hi = { b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z + b.extents.z };
                float near = 0f, far = best;
                bool inside = true;
                for (int a = 0; a < 3; a++)
                {
                    inside &= o[a] > lo[a] && o[a] < hi[a];
                    if (d[a] == 0f) { if (o[a] < lo[a] || o[a] > hi[a]) near = float.PositiveInfinity; continue; }
                    float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far) continue;
                best = near;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(near) };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, ~0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();

        /// <summary>The enabled colliders on the mask's layers: what a cast or an overlap can reach.</summary>
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
    }
}
