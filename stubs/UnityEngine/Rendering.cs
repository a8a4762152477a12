// Stand-in for Unity's cameras, textures, sprites, meshes, materials, canvases and fonts. Nothing is
// drawn: cameras do the viewport and ray maths of a camera looking along +z. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled) return camera;
                    }
                return null;
            }
        }

        /// <summary>
        /// Always the screen's ratio and read-only here, whereas Unity's aspect can be set.
        /// </summary>
        public float aspect { get { return Screen.width / (float)Screen.height; } }
        float HalfHeightAt(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - 0.5f) * 2f * halfHeight * aspect, origin.y + (position.y - 0.5f) * 2f * halfHeight, origin.z + position.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            float depth = position.z - origin.z;
            float halfHeight = HalfHeightAt(depth);
            return new Vector3((position.x - origin.x) / (2f * halfHeight * aspect) + 0.5f, (position.y - origin.y) / (2f * halfHeight) + 0.5f, depth);
        }
        /// <summary>
        /// For a perspective camera the ray starts at the camera's position rather than on the near
        /// clip plane, as it does in Unity. nearClipPlane only sets the depth of the point the ray
        /// aims through.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = new Vector3(position.x / Screen.width, position.y / Screen.height, nearClipPlane);
            if (orthographic) return new Ray(ViewportToWorldPoint(viewport), Vector3.forward);
            return new Ray(transform.position, ViewportToWorldPoint(viewport) - transform.position);
        }
    }

    public class Texture : Object { }
    public class RenderTexture : Texture
    {
        public int width, height, depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        /// <summary>Frees the texture's GPU memory in the engine; the stand-in holds none.</summary>
        public void Release() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
    }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public int[] triangles = new int[0];
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
    public class Renderer : Component { public bool enabled = true; public Material material = new Material(); }
    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { public Camera worldCamera; }
    public class Font : Object { }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
