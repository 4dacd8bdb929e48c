/*
 * Each frame, follows the parent's position and turns toward the main camera.
 */
using UnityEngine;

namespace JalriTec
{
	public class SignCarrier : MonoBehaviour
	{
		public Transform parent;

		void LateUpdate()
		{
			if (!parent)
				return;
			transform.position = parent.position;
			Vector3 flipped = transform.position - Camera.main.transform.position;
			transform.rotation = Quaternion.LookRotation(-flipped.normalized);
		}
	}
}
