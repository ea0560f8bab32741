// Stand-in for the Unity engine (UnityEngine): Camera with a perspective projection along its transform's forward; draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public void Render()
        {
        }

        // Screen pixels from the bottom-left corner; z is the distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = position - t.position;
            float x = Vector3.Dot(v, t.right), y = Vector3.Dot(v, t.up), z = Vector3.Dot(v, t.forward);
            float h = z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f), w = h * pixelWidth / pixelHeight;
            return new Vector3((x / w + 1f) * pixelWidth / 2f, (y / h + 1f) * pixelHeight / 2f, z);
        }

        // The ray from the near clip plane through a screen pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f), w = h * pixelWidth / pixelHeight;
            float x = (position.x * 2f / pixelWidth - 1f) * w, y = (position.y * 2f / pixelHeight - 1f) * h;
            Vector3 d = t.right * x + t.up * y + t.forward;
            return new Ray(t.position + d * nearClipPlane, d);
        }
    }
}
