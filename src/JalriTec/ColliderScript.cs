/*
 * Caches the Collider on the same GameObject, either in Start or on demand through Initialize.
 */
using UnityEngine;

namespace JalriTec
{	
    public class ColliderScript : MonoBehaviour
    {
        public GameObject ParentObject;

        // 碰撞感应器
        private Collider m_Collider;

        public Collider Collider { get { return m_Collider; } }

        // 当碰撞对象不存在后初始化
        public bool Initialize()
        {
            // Returns true at once when a collider is already cached. Otherwise it logs a warning
            // and returns false, so a later call will retry the lookup.
            if (!m_Collider)
            {
                m_Collider = GetComponent<Collider>();
                if (!m_Collider)
                {
                    Debug.LogWarning("Collider scipt cannot find 'Collider' component. " + this.name);
                    return false;
                }
            }
            return true;
        }

        private void Start () {
            Initialize();
        }
    }
}
