// Stand-in for the Unity engine, which can't be had here: the components the game's scripts use.
// Nothing is drawn or heard: they keep what they are set to, for a host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class CanvasGroup : Component
    {
        float value = 1;

        // Kept within 0 to 1, as in Unity.
        public float alpha { get => value; set => this.value = Mathf.Clamp01(value); }
    }

    /// <summary>Keeps its parameters, for a host to play the clips they would choose.</summary>
    public class Animator : Component
    {
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;

        internal override Component Clone()
        {
            var a = (Animator)base.Clone();
            a.values = new Dictionary<string, object>(values);
            return a;
        }
    }

    public class AudioSource : Component
    {
        public float pitch = 1, volume = 1;

        public void PlayOneShot(AudioClip clip) =>
            Engine.played.Add($"{clip?.name} (volume {volume:0.00}, pitch {pitch:0.00})");
    }

    /// <summary>Named by the host after the field it fills.</summary>
    public class ParticleSystem : Component
    {
        public void Play() => Engine.played.Add(name + " particles");
    }

    /// <summary>Bodies are not simulated: the scripts move them.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 force;

        public void AddForce(Vector2 force) => this.force = (Vector3)this.force + force;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
