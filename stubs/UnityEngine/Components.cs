// Stand-in for the Unity engine: the components the scripts use. Nothing is rendered, no physics
// is simulated and no sound is output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        private readonly Dictionary<string, Color> colors = new();

        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        private Vector2 storedVelocity;

        public RigidbodyConstraints2D constraints;

        // A frozen axis reads no velocity
        public Vector2 velocity
        {
            get
            {
                return new Vector2(Free(RigidbodyConstraints2D.FreezePositionX) ? storedVelocity.x : 0,
                    Free(RigidbodyConstraints2D.FreezePositionY) ? storedVelocity.y : 0);
            }
            set { storedVelocity = value; }
        }

        // Moves at once, but not along a frozen axis
        public void MovePosition(Vector2 position)
        {
            Vector3 moved = transform.position;
            if (Free(RigidbodyConstraints2D.FreezePositionX))
            {
                moved.x = position.x;
            }
            if (Free(RigidbodyConstraints2D.FreezePositionY))
            {
                moved.y = position.y;
            }
            transform.position = moved;
        }

        private bool Free(RigidbodyConstraints2D axis) => (constraints & axis) == 0;
    }

    public class Collider2D : Behaviour
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    // collider is the object hit, otherCollider the one whose scripts are told
    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public ContactPoint2D[] contacts;
    }

    // Keeps only whether it plays
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // No clip is output, so there is no end to schedule
        public void SetScheduledEndTime(double time)
        {
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }
}
