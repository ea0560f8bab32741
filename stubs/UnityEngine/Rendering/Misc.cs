// Stand-in for the Unity engine (UnityEngine): QualitySettings, Gizmos (draw nothing) and AndroidJavaClass (logs the call).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 5;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            // Only logs the call, where Unity on Android invokes the Java static method.
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
