// Stand-in for UnityEngine's Camera, Collider2D/BoxCollider2D and Physics2D.OverlapPoint (Unity is not on this machine):
// orthographic cameras as plain linear maps between world, viewport (0..1) and screen (pixels); colliders are boxes
// around their transform's position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        // The active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        Vector3 Half => new Vector3(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize, 1);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / Half.x + 0.5f, (p.y - c.y) / Half.y + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * Half.x, c.y + (v.y - 0.5f) * Half.y, c.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Size => Vector2.one;
        internal bool Holds(Vector2 p)
        {
            Vector3 c = transform.position;
            return System.Math.Abs(p.x - c.x) <= Size.x / 2 && System.Math.Abs(p.y - c.y) <= Size.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public static class Physics2D
    {
        // The last made active, enabled collider whose box holds the point.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            for (int i = all.Length - 1; i >= 0; i--)
                if (all[i].enabled && all[i].Holds(point)) return all[i];
            return null;
        }
    }
}
