// Stand-in for the Unity engine (not Unity's code): the built-in components the scripts use. Nothing
// is drawn or heard: each keeps the state that the scripts set, for the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;
        public Material material => own ??= new Material();

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.own = own == null ? null : new Material { color = own.color };
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    // The state last played and every trigger set, in order; there are no clips.
    public class Animator : Behaviour
    {
        public string state;
        public List<string> triggers = new List<string>();
        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string trigger) => triggers.Add(trigger);

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.triggers = new List<string>(triggers);
            return copy;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }

    // A box around the transform's position: BoxCollider's size, else 1 by 1 by 1.
    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Vector3 Size => new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, s = (Size + other.Size) / 2;
            return Mathf.Abs(d.x) < s.x && Mathf.Abs(d.y) < s.y && Mathf.Abs(d.z) < s.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Size => size;
    }

    // No physics: the controller moves as asked, but a downward move stops on the ground it stands on.
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            if (motion.y < 0) motion.y = 0;
            transform.position += motion;
        }
    }

    public class Camera : Behaviour
    {
        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main => Engine.components.OfType<Camera>()
            .FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}
