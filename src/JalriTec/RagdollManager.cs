using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Switches a character's body parts between animation (kinematic) and ragdoll (physics), and
    /// runs a timer whose end calls OnTimeEnd once.
    /// </summary>
    public class RagdollManager : MonoBehaviour
    {
        public class BodyPartInfo
        {
            public BodyColliderScript collider;
            public Rigidbody rigidBody;
            // 布娃娃狀態下持續施加的力
            public Vector3 extraForce = Vector3.zero;
        }

        public float RagdollEventTime = 0f;
        public VoidFunc OnTimeEnd;

        private BodyPartInfo[] m_BodyParts;
        private bool m_AcceptHit = true;
        private bool m_IsRagdoll;

        public bool AcceptHit
        {
            get { return m_AcceptHit; }
            set { m_AcceptHit = value; }
        }

        /// <summary>
        /// The hips, or the character itself when it has none.
        /// </summary>
        public Transform RootTransform
        {
            get
            {
                BodyColliderScript hips = m_BodyParts[(int)BodyParts.Hips].collider;
                return hips ? hips.transform : transform;
            }
        }

        void Awake()
        {
            m_BodyParts = new BodyPartInfo[11];
            for (int i = 0; i < m_BodyParts.Length; ++i)
                m_BodyParts[i] = new BodyPartInfo();
            foreach (BodyColliderScript part in GetComponentsInChildren<BodyColliderScript>(true))
            {
                part.SetParentRagdollManager(this);
                part.index = (int)part.bodyPart;
                if (part.index < 0)
                    continue;
                m_BodyParts[part.index].collider = part;
                m_BodyParts[part.index].rigidBody = part.GetComponent<Rigidbody>();
            }
        }

        public BodyPartInfo getBodyPartInfo(int index)
        {
            return m_BodyParts[index];
        }

        /// <summary>
        /// Hands every part to physics, pushes the hit parts by partForce and all of them by
        /// overallForce. A refused hit starts nothing unless force is set.
        /// </summary>
        public void StartRagdoll(int[] bodyParts = null, Vector3? partForce = null, Vector3? overallForce = null, bool force = false)
        {
            if (!m_AcceptHit && !force)
                return;
            m_IsRagdoll = true;
            foreach (BodyPartInfo part in m_BodyParts)
            {
                if (!part.rigidBody)
                    continue;
                part.rigidBody.isKinematic = false;
                if (overallForce.HasValue)
                    part.rigidBody.velocity += overallForce.Value;
            }
            if (partForce.HasValue)
                Push(bodyParts, partForce.Value);
        }

        /// <summary>
        /// Pushes the hit parts while the body stays animated.
        /// </summary>
        public void StartHitReaction(int[] bodyParts, Vector3 force)
        {
            if (!m_IsRagdoll)
                Push(bodyParts, force);
        }

        public void BlendToMecanim()
        {
            m_IsRagdoll = false;
            foreach (BodyPartInfo part in m_BodyParts)
            {
                if (!part.rigidBody)
                    continue;
                part.rigidBody.isKinematic = true;
                part.rigidBody.velocity = Vector3.zero;
            }
        }

        private void Push(int[] bodyParts, Vector3 force)
        {
            if (bodyParts == null)
                return;
            foreach (int i in bodyParts)
            {
                if (i >= 0 && m_BodyParts[i].rigidBody)
                    m_BodyParts[i].rigidBody.velocity += force;
            }
        }

        void Update()
        {
            if (m_IsRagdoll)
            {
                foreach (BodyPartInfo part in m_BodyParts)
                {
                    if (part.rigidBody)
                        part.rigidBody.AddForce(part.extraForce);
                }
            }
            if (RagdollEventTime > 0f)
            {
                RagdollEventTime -= Time.deltaTime;
                if (RagdollEventTime <= 0f)
                {
                    RagdollEventTime = 0f;
                    // Cleared before the call, so a new OnTimeEnd set from inside it stands.
                    VoidFunc onTimeEnd = OnTimeEnd;
                    OnTimeEnd = null;
                    if (onTimeEnd != null)
                        onTimeEnd();
                }
            }
        }
    }
}
