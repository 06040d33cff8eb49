// Stand-in for the Unity engine (not the engine): built-in components, with no rendering and no
// physics simulation; the start reports contacts itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's built-in components with no rendering and no physics step.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    /// <summary>
    /// Top-down and orthographic: screen x, y map onto world x, z around the camera, at its height.
    /// </summary>
    public class Camera : Behaviour
    {
        public float scale = 0.01f;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c)
                        return c;
                return null;
            }
        }

        /// <summary>
        /// Unity reads p.z as depth from the camera; this stub ignores it and keeps the camera's
        /// height.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + p.x * scale, c.y, c.z + p.y * scale);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Finds the nearest active sphere collider on a masked layer that the ray meets.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = maxDistance;
            foreach (GameObject g in Engine.objects)
            {
                SphereCollider s = g.GetComponent<SphereCollider>();
                if (!s || !g.activeInHierarchy || (layerMask & 1 << g.layer) == 0)
                    continue;
                Vector3 o = s.transform.position - ray.origin, d = ray.direction;
                float along = o.x * d.x + o.y * d.y + o.z * d.z;
                float h = s.radius * s.radius - (o.magnitude * o.magnitude - along * along);
                if (h < 0 || along + MathF.Sqrt(h) < 0)
                    continue;
                // A ray starting inside a sphere hits it at distance 0, whereas Unity skips
                // colliders containing the origin.
                float distance = MathF.Max(0, along - MathF.Sqrt(h));
                if (distance <= best)
                {
                    best = distance;
                    hit.collider = s;
                }
            }
            return hit.collider;
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public ContactPoint GetContact(int index) => contacts[index];
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        /// <summary>
        /// Unity's default mode applies force over a physics step; here velocity changes at once by
        /// force divided by mass.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * (1 / mass);
    }

    public class Material
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;

        /// <summary>
        /// This renderer's own material.
        /// </summary>
        public Material material => own ??= new Material();
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public void SetPositions(Vector3[] positions) => points = positions;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class ParticleSystem : Component
    {
        Color color;

        public MainModule main => new MainModule { system = this };

        /// <summary>
        /// A view whose setters write through to its system.
        /// </summary>
        public struct MainModule
        {
            internal ParticleSystem system;

            public Color startColor
            {
                get => system.color;
                set => system.color = value;
            }
        }
    }

    /// <summary>
    /// Records triggers; onTrigger lets the start play the clips' part, which are scene files here.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<string> triggers { get; } = new List<string>();
        public Action<Animator, string> onTrigger;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            onTrigger?.Invoke(this, name);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true here; Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}
