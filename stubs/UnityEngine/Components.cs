// Stand-in for the Unity engine (not Unity's code): colliders and the physics query, the animator, and the
// renderers. There is no renderer: renderers and materials only hold what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public abstract class Collider : Component
    {
        internal abstract bool Overlaps(Vector3 center, float radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Overlaps(Vector3 center, float radius)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (center - transform.position);
            // Only localScale sizes the box here, and the box is centred on the object's pivot.
            // Unity's BoxCollider instead uses the world scale and its own center offset.
            Vector3 half = Vector3.Scale(size, transform.localScale) * 0.5f;
            Vector3 closest = new Vector3(Math.Clamp(local.x, -half.x, half.x), Math.Clamp(local.y, -half.y, half.y),
                Math.Clamp(local.z, -half.z, half.z));
            return Vector3.Distance(local, closest) <= radius;
        }
    }

    public static class Physics
    {
        /// <summary>The colliders of live objects, on a layer in layerMask, that touch the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Object.FindObjectsOfType<Collider>()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(position, radius))
                .ToArray();
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }

        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Plays one state at a time on layer 0; a state is the controller's clip of that name.</summary>
    public class Animator : Component
    {
        private AnimatorStateInfo current;
        private float currentLength;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// The layer argument is ignored, and each call replaces the one current state. Unity plays
        /// the state on the given layer, and GetCurrentAnimatorStateInfo reads that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == stateName);
            if (clip == null)
            {
                Debug.LogWarning($"Animator.Play: State could not be found: {stateName}");
                return;
            }
            current = new AnimatorStateInfo { stateName = stateName, normalizedTime = normalizedTime };
            currentLength = clip.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current;

        internal void Advance(float deltaTime)
        {
            if (currentLength > 0f)
            {
                current.normalizedTime += deltaTime / currentLength;
            }
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        /// <summary>
        /// The getter gives back the very Material that was set. Unity's material getter instead
        /// gives the renderer its own instance.
        /// </summary>
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public float widthMultiplier { get; set; } = 1f;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));

        public Vector3 GetPosition(int index) => positions[index];
    }
}
