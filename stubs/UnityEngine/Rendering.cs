// Stand-in for Unity's cameras, renderers, materials and text. Nothing is drawn: the host lists what would be.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material slot;
        public bool enabled { get; set; } = true;

        // material and sharedMaterial are one slot holding the asset itself; an empty slot reads back as a
        // blank material without a texture, as a renderer's default.
        public Material material
        {
            get => slot ?? (slot = new Material("Default-Material"));
            set => slot = value;
        }

        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public float aspect => (float)Screen.width / Screen.height;

        // The enabled camera, on an active object, tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // A ray from the near plane through a pixel counted from the bottom-left corner.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float vx = pos.x / Screen.width * 2f - 1f, vy = pos.y / Screen.height * 2f - 1f;
            Transform t = transform;
            if (orthographic)
            {
                Vector3 o = t.position + t.right * (vx * orthographicSize * aspect) + t.up * (vy * orthographicSize) + t.forward * nearClipPlane;
                return new Ray(o, t.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = (t.rotation * new Vector3(vx * tan * aspect, vy * tan, 1f)).normalized;
            return new Ray(t.position + dir * (nearClipPlane / Vector3.Dot(dir, t.forward)), dir);
        }

        // Pixels from the bottom-left corner, and z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float hx, hy;
            if (orthographic) { hy = orthographicSize; hx = hy * aspect; }
            else { hy = l.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); hx = hy * aspect; }
            return new Vector3((l.x / hx + 1f) / 2f * Screen.width, (l.y / hy + 1f) / 2f * Screen.height, l.z);
        }
    }
}
