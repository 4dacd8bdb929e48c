/*
 * Handles a shot ball's hit detection. The ball waits in PreShoot until ShootScript.fireBall sets
 * it Flying. While Flying, each Update tests an overlap sphere for body parts. The first part
 * found picks the character, and every part of that character inside the sphere is collected into
 * HitInformation. The ball then turns Done and OnHit runs once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// A ball that, once shot, finds the body parts it meets and hands the hit to OnHit, which the
    /// ball type's Setup sets.
    /// </summary>
    public class BallProjectile : MonoBehaviour
    {
        public enum ProjectileStates
        {
            PreShoot,
            Flying,
            Done
        }

        public class HitInformation
        {
            public GameObject hitObject;
            public Collider collider;
            public int[] bodyPartIndices;
            public Vector3 hitDirection;
        }

        /// <summary>
        /// Copied into m_CurrentHitStrength in Awake, which gives the strength its starting value.
        /// </summary>
        [Tooltip("Hit strength at full size.")]
        public float hitStrength = 10f;
        /// <summary>
        /// -1 sets every bit, so the test covers all layers.
        /// </summary>
        public LayerMask collidingLayers = -1;

        public ProjectileStates State = ProjectileStates.PreShoot;
        public VoidFunc OnHit;

        private HitInformation m_HitInfo;
        private Rigidbody m_RigidBody;
        private SphereCollider m_SphereCollider;
        private float m_CurrentHitStrength;

        public HitInformation HitInfo { get { return m_HitInfo; } }
        public Rigidbody RigidBody { get { return m_RigidBody; } }
        public SphereCollider SphereCollider { get { return m_SphereCollider; } }

        public float CurrentHitStrength
        {
            get { return m_CurrentHitStrength; }
            set { m_CurrentHitStrength = value; }
        }

        void Awake()
        {
            m_RigidBody = GetComponent<Rigidbody>();
            m_SphereCollider = GetComponent<SphereCollider>();
            m_CurrentHitStrength = hitStrength;
        }

        static public void DestroyBall(BallProjectile ball)
        {
            Destroy(ball.gameObject);
        }

        void Update()
        {
            if (State != ProjectileStates.Flying)
                return;
            // The first body part met gives the character; its other parts met count too.
            Collider[] colliders = Physics.OverlapSphere(transform.position, m_SphereCollider.radius * transform.localScale.x, collidingLayers);
            BodyColliderScript first = null;
            var indices = new List<int>();
            foreach (Collider collider in colliders)
            {
                BodyColliderScript part = collider.GetComponent<BodyColliderScript>();
                // This skips colliders with no part, parts with no parent object, and parts of any
                // character other than the first.
                if (!part || !part.ParentObject || (first && part.ParentObject != first.ParentObject))
                    continue;
                if (!first)
                    first = part;
                indices.Add(part.index);
            }
            // With no hit, the ball stays Flying and tests again next frame.
            if (!first)
                return;
            // Set before OnHit, so later Updates return early and the hit is reported once.
            State = ProjectileStates.Done;
            first.Initialize();
            // hitDirection is the flight direction at the hit. A ball at rest gives the zero
            // vector.
            m_HitInfo = new HitInformation { hitObject = first.ParentObject, collider = first.Collider, bodyPartIndices = indices.ToArray(), hitDirection = m_RigidBody.velocity.normalized };
            if (OnHit != null)
                OnHit();
        }
    }
}
