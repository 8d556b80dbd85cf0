// Stand-in for UnityEngine.Camera, Screen, Canvas and Gizmos (Unity engine API): a fixed 1080x1920 screen, nothing drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public bool orthographic;
        public float orthographicSize = 5f;
        public Matrix4x4 cullingMatrix = Matrix4x4.identity;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        // orthographic mapping: the screen's height spans 2 * orthographicSize world units; z is the distance in front
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Canvas : Behaviour
    {
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
