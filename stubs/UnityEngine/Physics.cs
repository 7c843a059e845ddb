// Stand-in for UnityEngine's Camera, Collider2D/BoxCollider2D and Physics2D.OverlapPoint (Unity is not on this machine):
// orthographic cameras as plain linear maps between world, viewport (0..1) and screen (pixels); colliders are boxes
// around their transform's position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public bool orthographic = true;
        public float aspect => (float)Screen.width / Screen.height;

        // The active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.one;
        public bool OverlapPoint(Vector2 p)
        {
            Vector3 s = transform.lossyScale, c = (Vector2)transform.position + offset;
            float w = Size.x * Mathf.Abs(s.x) / 2, h = Size.y * Mathf.Abs(s.y) / 2;
            return p.x >= c.x - w && p.x <= c.x + w && p.y >= c.y - h && p.y <= c.y + h;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public static class Physics2D
    {
        // The last (topmost-created) active collider whose box holds the point.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Object[] all = Object.FindObjectsOfType(typeof(Collider2D));
            for (int i = all.Length - 1; i >= 0; i--)
                if (((Collider2D)all[i]).enabled && ((Collider2D)all[i]).OverlapPoint(point)) return (Collider2D)all[i];
            return null;
        }
    }
}
