// Stand-in for the Unity engine: a NavMeshAgent that walks its transform straight at the
// destination at a fixed speed while not stopped and outside its stopping distance. No nav mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float angularSpeed = 120f;
        public bool updateRotation = true;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            Vector3 offset = destination - transform.position;
            offset.y = 0f;
            if (isStopped || !hasPath || offset.magnitude <= stoppingDistance)
            {
                velocity = Vector3.zero;
                return;
            }
            float step = Mathf.Min(speed * Time.deltaTime, offset.magnitude - stoppingDistance);
            velocity = offset.normalized * (step / Time.deltaTime);
            transform.position += offset.normalized * step;
        }
    }
}
