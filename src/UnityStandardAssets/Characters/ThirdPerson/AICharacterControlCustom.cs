using JalriTec;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// The AI character that the balls hit: it owns the ragdoll and keeps the jump and crouch that
    /// trigger zones give it as its movement state.
    /// </summary>
    public class AICharacterControlCustom : MonoBehaviour, IRagdollUser
    {
        public bool m_Jump;
        public bool m_Crouch;

        private RagdollManager m_RagdollManager;
        private bool m_IgnoreHit;

        public RagdollManager RagdollManager { get { return m_RagdollManager; } }

        public bool IgnoreHit
        {
            get { return m_IgnoreHit; }
            set { m_IgnoreHit = value; }
        }

        /// <summary>
        /// The box around all of the character's colliders.
        /// </summary>
        public Bounds Bound
        {
            get
            {
                Bounds bound = new Bounds(transform.position, Vector3.zero);
                Collider[] colliders = GetComponentsInChildren<Collider>();
                if (colliders.Length > 0)
                    bound = colliders[0].bounds;
                foreach (Collider collider in colliders)
                    bound.Encapsulate(collider.bounds);
                return bound;
            }
        }

        void Awake()
        {
            m_RagdollManager = GetComponent<RagdollManager>();
        }

        public void SetJump(bool jump)
        {
            m_Jump = jump;
        }

        public void SetCrouch(bool crouch)
        {
            m_Crouch = crouch;
        }
    }
}
