// Stand-in for the Unity engine (UnityEngine.AI): a flat NavMesh everywhere; agents drive straight to their destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float radius = 0.5f;
        Vector3 destination;
        bool pathSet;

        public bool hasPath { get { return pathSet; } }

        // The straight path from the agent's current position to its destination.
        public NavMeshPath path
        {
            get { return new NavMeshPath { corners = pathSet ? new[] { transform.position, destination } : new Vector3[0] }; }
            set { SetPath(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            pathSet = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            pathSet = path != null && path.corners.Length > 0;
            if (pathSet)
            {
                destination = path.corners[path.corners.Length - 1];
            }
            return pathSet;
        }

        // Moves toward the destination at speed, turning toward the motion at angularSpeed.
        void Update()
        {
            if (!pathSet)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 flat = destination - pos;
            flat.y = 0f;
            transform.position = Vector3.MoveTowards(pos, destination, speed * Time.deltaTime);
            // Arriving ends the path, as in Unity: hasPath turns false and no corners are left.
            pathSet = transform.position != destination;
            if (speed > 0f && flat.sqrMagnitude > 1e-6f)
            {
                Quaternion from = transform.rotation, to = Quaternion.LookRotation(flat);
                float angle = Quaternion.Angle(from, to);
                if (angle > 0f)
                {
                    transform.rotation = Quaternion.Slerp(from, to, angularSpeed * Time.deltaTime / angle);
                }
            }
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
    }
}
