/*
 * Once Setup has installed its OnHit handler, the projectile pins itself inside the struck
 * collider and ragdolls the character. After the manager's timed event ends, the character blends
 * back to animation. A collision with a layer outside collidingLayers leaves the ball inert where
 * it stopped.
 */
using UnityEngine;

namespace JalriTec
{
	public class HarpoonBallProjectile : BallProjectile
	{
		[Tooltip("Additional force. Multiplies hit strength upon impact.")]
		public float force = 0f;
		#region Ball Action
		static public void Setup(HarpoonBallProjectile ball)
		{
			ball.OnHit = () =>
			{
				if (ball.HitInfo.hitObject)
				{
					RagdollManager rman = null;
					Collider collider = null;
					IRagdollUser ragdollUser = null;
					ragdollUser = ball.HitInfo.hitObject.GetComponent<IRagdollUser>();
					if (ragdollUser == null)
						return;
					rman = ragdollUser.RagdollManager;
					if (!rman)
						return;
					else
					{
						// A refused hit, or a character already pinned by an earlier harpoon, uses
						// up the ball without any effect.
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
					collider = ball.HitInfo.collider;
					if (!collider)
						return;

					// Physics is switched off before reparenting, so the ball rides with the body
					// part instead of being pushed off it.
					ball.RigidBody.isKinematic = true;
					ball.SphereCollider.isTrigger = true;
					ball.RigidBody.detectCollisions = false;
					ball.transform.position = collider.bounds.center;
					ball.transform.SetParent(collider.transform);
					float hitStrength = ball.CurrentHitStrength * ball.force;
					// The impulse magnitude is CurrentHitStrength times force; for example, 10
					// times 2 gives 20, and the second vector is 45% of that, or 9.
					rman.StartRagdoll(ball.HitInfo.bodyPartIndices, ball.HitInfo.hitDirection * hitStrength, ball.HitInfo.hitDirection * hitStrength * 0.45f);
					ragdollUser.IgnoreHit = true;
					// IgnoreHit stays set until OnTimeEnd clears it after the 3.0 event time.
					rman.RagdollEventTime = 3.0f;
					rman.OnTimeEnd = () =>
					{
						rman.BlendToMecanim();
						ragdollUser.IgnoreHit = false;
					};
				}
			};
		}
		void OnCollisionEnter(Collision _collision)
		{
			if (!Utils.DoesMaskContainsLayer(collidingLayers, _collision.collider.gameObject.layer))
			{
				State = ProjectileStates.Done;
				RigidBody.velocity = Vector3.zero;
				RigidBody.isKinematic = true;
				RigidBody.detectCollisions = false;
				SphereCollider.enabled = false;
			}
		}
		#endregion
	}
}
