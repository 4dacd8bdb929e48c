/*
 * Once Setup has installed OnHit, the projectile encloses the struck character and lifts every
 * body part upward for an event time of 3.0. It then releases them, destroys itself, and blends
 * the character back to animation after a further 5.0.
 */
using UnityEngine;

namespace JalriTec
{	
	public class SoapBallProjectile : BallProjectile
	{
		public float up_force = 1f;

		#region Projectile Action
		static public void Setup(SoapBallProjectile ball)
		{
			ball.OnHit = () =>
			{
				if (ball.HitInfo.hitObject)
				{
					RagdollManager rman = null;
					IRagdollUser ragdollUser = null;
					ragdollUser = ball.HitInfo.hitObject.GetComponent<IRagdollUser>();
					if (ragdollUser == null)
						return;
					rman = ragdollUser.RagdollManager;
					if (!rman)
						return;
					else
					{
						if (!rman.AcceptHit)
						{
							BallProjectile.DestroyBall(ball);
							return;
						}
						if (ragdollUser.IgnoreHit)
						{
							BallProjectile.DestroyBall(ball);
							return;
						}
					}
					// Modifiy size of ball
					Vector3 bound = ragdollUser.Bound.size;
					// Takes the largest extent of the character's bounds, so that a 0.5×1.8×0.4
					// box gives a uniform scale of 1.8.
					float largest = bound.x;
					if (bound.y > largest)
						largest = bound.y;
					if (bound.z > largest)
						largest = bound.z;
					ball.transform.localScale = new Vector3(largest, largest, largest);
					
					ball.RigidBody.isKinematic = true;
					ball.SphereCollider.isTrigger = true;
					ball.RigidBody.detectCollisions = false;

					ball.transform.position = ragdollUser.Bound.center;
					// The ball is parented to the ragdoll root while keeping its world position,
					// so it stays centred on the floating body.
					ball.transform.SetParent(rman.RootTransform, true);

					rman.StartRagdoll(null, null, Vector3.zero, true);
					Vector3 extra_force = new Vector3(0, ball.up_force, 0);
					// Applies the same upward force to body parts 0 through 10.
					for(int i=0; i<11; ++i)
                    {
                        RagdollManager.BodyPartInfo body = rman.getBodyPartInfo(i);
						body.extraForce = extra_force;
                    }
					ragdollUser.IgnoreHit = true;
					rman.RagdollEventTime = 3.0f;

					// The extra forces must be cleared before the ragdoll is restarted, or the
					// parts would keep rising.
					rman.OnTimeEnd = delegate()
					{
						for(int i=0; i<11; ++i)
						{
							RagdollManager.BodyPartInfo body = rman.getBodyPartInfo(i);
							body.extraForce = Vector3.zero;
						}
						// The ragdoll restarts with zero forces so the body can fall freely before
						// the second timer blends it back.
						rman.StartRagdoll(null, Vector3.zero, Vector3.zero, true);
						BallProjectile.DestroyBall(ball);

						rman.RagdollEventTime = 5.0f;
						rman.OnTimeEnd = ()=>
                        {
                            rman.BlendToMecanim();
                        };
						ragdollUser.IgnoreHit = false;
					};
				}
			};
		}
        #endregion
    }
}
