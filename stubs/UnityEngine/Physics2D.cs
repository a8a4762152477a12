// Stand-in for Unity's 2D physics: axis-aligned bounds (scale counted, rotation not), bodies moved
// by their velocity, overlap queries and trigger messages. Not Unity's code, and not Box2D.
using System.Collections.Generic;
using System.IO;
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        protected virtual Vector2 LocalSize { get { return Vector2.one; } }

        internal Rect WorldBounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = new Vector2(Math.Abs(LocalSize.x * scale.x), Math.Abs(LocalSize.y * scale.y));
                Vector3 centre = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
                return new Rect(centre.x - size.x / 2f, centre.y - size.y / 2f, size.x, size.y);
            }
        }
        internal bool IsLive { get { return !m_Destroyed && enabled && gameObject.activeInHierarchy; } }
        internal bool Overlaps(Collider2D other)
        {
            Rect a = WorldBounds, b = other.WorldBounds;
            return a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;
        }

        public bool OverlapPoint(Vector2 point)
        {
            Rect r = WorldBounds;
            return point.x >= r.xMin && point.x <= r.xMax && point.y >= r.yMin && point.y <= r.yMax;
        }
        /// <summary>
        /// Only the layer mask of the filter is applied, bounds against bounds, while Unity's
        /// filter also sorts by trigger, depth and normal.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int count = 0;
            foreach (Collider2D other in Physics2D.LiveColliders())
                if (other != this && count < results.Length && Overlaps(other)
                    && (!contactFilter.useLayerMask || (contactFilter.layerMask & (1 << other.gameObject.layer)) != 0))
                    results[count++] = other;
            return count;
        }
        /// <summary>
        /// Tests bounds as they stand now, unlike Unity, which answers from the contacts of the
        /// last physics step.
        /// </summary>
        public bool IsTouchingLayers(int layerMask)
        {
            foreach (Collider2D other in Physics2D.LiveColliders())
                if (other != this && (layerMask & (1 << other.gameObject.layer)) != 0 && Overlaps(other)) return true;
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalSize { get { return size; } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>
        /// Only the width and height of the points are used, centred on the offset. A polygon whose
        /// points are not centred on the origin is tested as if it were, and its own outline is
        /// ignored, unlike Unity.
        /// </summary>
        protected override Vector2 LocalSize
        {
            get
            {
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Vector2 p in points)
                {
                    minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
                    minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
                }
                return new Vector2(maxX - minX, maxY - minY);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        static string[] s_Names;
        /// <summary>The project's layer names ship with the game in Layers.txt, "index name" a line.</summary>
        static string[] Names
        {
            get
            {
                if (s_Names != null) return s_Names;
                s_Names = new string[32];
                string path = Path.Combine(AppContext.BaseDirectory, "Layers.txt");
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                        if (parts.Length == 2 && int.TryParse(parts[0], out int index)) s_Names[index] = parts[1];
                    }
                return s_Names;
            }
        }
        /// <summary>
        /// With no Layers.txt every slot is empty, so even built-in names such as Default give -1
        /// here, unlike Unity.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> LiveColliders()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (GameObject go in EngineHost.s_Objects)
                foreach (Component c in go.m_Components)
                    if (c is Collider2D collider && collider.IsLive) live.Add(collider);
            return live;
        }

        /// <summary>Moves bodies by their velocity, then sends trigger enter and exit messages.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (GameObject go in EngineHost.s_Objects.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                // Bodies move only by their velocity, with no gravity or collision response, while
                // in Unity a dynamic body falls under gravity by default.
                if (body != null && go.activeInHierarchy) go.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            List<Collider2D> live = LiveColliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
                        now.Add((live[i], live[j]));
            foreach ((Collider2D a, Collider2D b) in now)
                if (!s_Touching.Contains((a, b))) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
            foreach ((Collider2D a, Collider2D b) in s_Touching)
                if (!now.Contains((a, b))) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
        }
        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to.m_Destroyed) return;
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) mb.SendMessageIfPresent(message, other);
        }
    }
}
