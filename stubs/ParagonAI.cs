// Stand-in for the ParagonAI kit's enemy AI: it keeps the idle behaviour that it is given.
using UnityEngine;

namespace ParagonAI
{
    public class BaseScript : MonoBehaviour
    {
        public enum IdleBehaviour
        {
            Stand,
            Wander
        }

        public IdleBehaviour idleBehaviour;

        public void SetIdleBehavioueType(IdleBehaviour behaviour) { idleBehaviour = behaviour; }
    }
}
