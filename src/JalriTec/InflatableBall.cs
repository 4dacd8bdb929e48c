/*
 * Grows the ball while it is charged, and the hit strength grows with its scale. On impact it
 * triggers a hit reaction rather than a full ragdoll.
 */
using UnityEngine;

namespace JalriTec
{
    public class InflatableBall : BallProjectile
    {
		[Tooltip("Starting scale of projectile ball.")]
		static public float MinScale = 0.15f;

		[Tooltip("Maximum scale of projectile ball.")]
		static public float MaxScale = 1.0f;

		private float m_CurrentBallScale = 0.1f;

		#region Getters
		public float CurrentBallScale
		{
			get { return m_CurrentBallScale; }
			set { m_CurrentBallScale = value; }
		}
		#endregion

		#region Ball Actions
		/// <summary>
		/// The scale is clamped at MaxScale and scales hitStrength. For example, a scale of 0.5
		/// inflated by 0.01 becomes 0.51, and a hitStrength of 20 then gives 10.2.
		/// </summary>
		public void inflate(float inflateValue = 0.01f)
		{
			m_CurrentBallScale += inflateValue;
			m_CurrentBallScale = Mathf.Min(m_CurrentBallScale, MaxScale);
			transform.localScale = Vector3.one * m_CurrentBallScale;
			CurrentHitStrength = hitStrength * m_CurrentBallScale;
		}

		static public void Setup(InflatableBall ball)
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
							return;
					}
					// The impulse is the hit direction scaled by the strength built up while
					// inflating.
					Vector3 hitStrength = ball.HitInfo.hitDirection * ball.CurrentHitStrength;
					rman.StartHitReaction(ball.HitInfo.bodyPartIndices, hitStrength);
				}
			};
		}
        #endregion
    }
}
