/*
 * Marks a collider as one body part of a ragdoll character. It adds a part id, an index, a damage
 * multiplier, sounds, a critical flag and a lazily loaded hit particle, and it holds a hidden
 * serialized link to its owning RagdollManager.
 */
using UnityEngine;

namespace JalriTec
{	
    public class BodyColliderScript : ColliderScript
    {
        public BodyParts bodyPart = BodyParts.None;

        public int index = -1;

        [Tooltip("伤害倍数 ")]
        public float multi = 1.0f;

        // 附带粒子特效

        [HideInInspector]
        public float decayDuration = 1.0f;

        private GameObject bodyColliderParticle = null;

        /// <summary>
        /// Tries ResourceManager first and then loads the blood effect prefab from Resources,
        /// caching the result so that later reads skip both lookups.
        /// </summary>
        public GameObject particleHit
        {
            get
            {
                if (!bodyColliderParticle)
                    bodyColliderParticle = ResourceManager.GetInstance().GetParticleBlood();
                if (!bodyColliderParticle)
                    bodyColliderParticle = Resources.Load<GameObject>("Game/Particle/BloodFX");
                return bodyColliderParticle;
            }
        }
        // 需要播放的声音
        public AudioClip[] sounds;

        // 暴击参数

        public bool critical = false;

        [SerializeField, HideInInspector]
        private RagdollManager m_ParentRagdollManager;

        public void SetParentRagdollManager ( RagdollManager rm ) 
        {
            m_ParentRagdollManager = rm;
        }
        public RagdollManager ParentRagdollManager { 
            get { return m_ParentRagdollManager; }
        }
    }
}
