/*
 * Reads Fire1 once per frame after Update. An inflatable prefab is created on press, grown while
 * held and fired on release. Any other prefab is created and fired on the same press.
 */
using UnityEngine;

namespace JalriTec
{	
    public class PlayerShootScript : ShootScript
    {
		private void LateUpdate()
		{
			if(!m_DisableShooting)
			{
				if(ProjectilePrefab is InflatableBall)
				{
					if (Input.GetButtonDown("Fire1")) createBall();
					if (Input.GetButton("Fire1")) scaleBall();
					if (Input.GetButtonUp("Fire1")) fireBall();
				}
				else
				{
					if (Input.GetButtonDown("Fire1"))
					{
						createBall();
						fireBall();
					}
				}
				// Keeps an unfired ball glued to the muzzle.
				if (m_CurrentBall && m_CurrentBall.State == BallProjectile.ProjectileStates.PreShoot)
					m_CurrentBall.transform.position = FireTransform.position;
			}
		}
	}
}
