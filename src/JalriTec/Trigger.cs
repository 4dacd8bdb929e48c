/*
 * Steers an AI character entering the volume: a Jump trigger sets jump, and a Crouch trigger sets
 * crouch.
 */
using UnityEngine;

using UnityStandardAssets.Characters.ThirdPerson;

namespace JalriTec
{
	public class Trigger : MonoBehaviour
	{
		public TriggerTypes m_TriggerType = TriggerTypes.None;

		void OnTriggerEnter(Collider _collider)
		{
			AICharacterControlCustom aiSc = _collider.gameObject.GetComponent<AICharacterControlCustom>();
			if (!aiSc)
				return;

			switch (m_TriggerType)
			{
				case TriggerTypes.Jump:
					aiSc.SetJump(true);
					break;
				case TriggerTypes.Crouch:
					aiSc.SetCrouch(true);
					break;
			}
		}
		/// <summary>
		/// Only crouch is undone when the character leaves; jump is not reset here.
		/// </summary>
		void OnTriggerExit(Collider _collider)
		{
			AICharacterControlCustom aiSc = _collider.gameObject.GetComponent<AICharacterControlCustom>();
			if (!aiSc)
				return;

			switch (m_TriggerType)
			{
				case TriggerTypes.Crouch:
					aiSc.SetCrouch(false);
					break;
			}
		}
	}
}
