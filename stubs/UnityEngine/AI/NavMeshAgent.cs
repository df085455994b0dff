// Stand-in of the Unity engine: NavMeshAgent. Holds its settings; with a path and not stopped it moves
// straight toward its destination at its speed each frame (its Update, called by the player loop) until
// within stoppingDistance, and turns to face its motion when updateRotation is set. Without a path (or when
// stopped), a velocity that a script set moves it by that velocity for one frame. The first agent updated
// in a frame raises NavMesh.onPreUpdate.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        Vector3 m_Next;
        bool m_HasNext;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        bool m_UpdatePosition = true;

        // Turning it off leaves the simulated position where the transform is.
        public bool updatePosition
        {
            get { return m_UpdatePosition; }
            set
            {
                if (m_UpdatePosition && !value) { m_Next = transform.position; m_HasNext = true; }
                m_UpdatePosition = value;
            }
        }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        Vector3 m_Velocity;
        bool m_VelocitySet;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; m_VelocitySet = true; }
        }
        public Vector3 desiredVelocity { get; private set; }

        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : Position(); }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? (m_Destination - Position()).magnitude : 0f; }
        }

        // The agent's simulated position: its transform's, or its own while updatePosition is off.
        public Vector3 nextPosition
        {
            get { return Position(); }
            set { Place(value); }
        }

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                if (m_HasPath) p.SetStraight(Position(), m_Destination);
                return p;
            }
            set
            {
                Vector3[] c = value.m_Corners;
                if (c.Length == 0) ResetPath();
                else SetDestination(c[c.Length - 1]);
            }
        }

        Vector3 Position()
        {
            return m_UpdatePosition || !m_HasNext ? transform.position : m_Next;
        }

        void Place(Vector3 p)
        {
            m_Next = p;
            m_HasNext = true;
            if (m_UpdatePosition) transform.position = p;
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_VelocitySet = false;
            m_Velocity = Vector3.zero;
            desiredVelocity = Vector3.zero;
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        public bool Warp(Vector3 newPosition)
        {
            ResetPath();
            m_Next = newPosition;
            m_HasNext = true;
            transform.position = newPosition;
            return true;
        }

        public void Move(Vector3 offset)
        {
            Place(Position() + offset);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(Position(), targetPosition, NavMesh.AllAreas, path);
        }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            return NavMesh.Raycast(Position(), targetPosition, out hit, NavMesh.AllAreas);
        }

        static int s_PreUpdateFrame = -1;

        // One frame of motion: straight toward the destination, at most speed * deltaTime, never past it.
        void Update()
        {
            if (s_PreUpdateFrame != Time.frameCount)
            {
                s_PreUpdateFrame = Time.frameCount;
                if (NavMesh.onPreUpdate != null) NavMesh.onPreUpdate();
            }
            float deltaTime = Time.deltaTime;
            Vector3 pos = Position();
            Vector3 to = m_Destination - pos;
            float remaining = to.magnitude;
            if (!m_HasPath || isStopped || remaining <= stoppingDistance || remaining < 1e-5f || deltaTime <= 0f)
            {
                if (m_VelocitySet && (!m_HasPath || isStopped)) Place(pos + m_Velocity * deltaTime);
                m_VelocitySet = false;
                m_Velocity = Vector3.zero;
                desiredVelocity = m_HasPath && !isStopped && remaining > stoppingDistance ? to * (speed / remaining) : Vector3.zero;
                return;
            }
            Vector3 dir = to * (1f / remaining);
            float step = System.Math.Min(speed * deltaTime, remaining);
            desiredVelocity = dir * speed;
            m_VelocitySet = false;
            m_Velocity = dir * (step / deltaTime);
            Place(pos + dir * step);
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
