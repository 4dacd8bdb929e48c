/*
 * Shoots balls in three steps. createBall makes a ball from ProjectilePrefab at FireTransform and
 * runs its type's static Setup. scaleBall inflates an InflatableBall while it is still PreShoot.
 * fireBall launches the current ball once.
 */
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Makes balls of ProjectilePrefab's type at FireTransform and launches them along its forward.
    /// </summary>
    public class ShootScript : MonoBehaviour
    {
        public bool m_DisableShooting = false;
        public BallProjectile ProjectilePrefab;
        public Transform FireTransform;
        [Tooltip("Speed of a launched ball.")]
        public float ShootSpeed = 20f;

        protected BallProjectile m_CurrentBall;

        protected void createBall()
        {
            m_CurrentBall = Instantiate(ProjectilePrefab, FireTransform.position, FireTransform.rotation);
            // A ball of any other type gets no Setup.
            if (m_CurrentBall is HarpoonBallProjectile)
                HarpoonBallProjectile.Setup((HarpoonBallProjectile)m_CurrentBall);
            else if (m_CurrentBall is SoapBallProjectile)
                SoapBallProjectile.Setup((SoapBallProjectile)m_CurrentBall);
            else if (m_CurrentBall is InflatableBall)
            {
                InflatableBall ball = (InflatableBall)m_CurrentBall;
                ball.CurrentBallScale = InflatableBall.MinScale;
                ball.inflate(0f);
                InflatableBall.Setup(ball);
            }
        }

        protected void scaleBall()
        {
            InflatableBall ball = m_CurrentBall as InflatableBall;
            if (ball && ball.State == BallProjectile.ProjectileStates.PreShoot)
                ball.inflate();
        }

        protected void fireBall()
        {
            // After a launch, the same ball is no longer PreShoot, so a second fireBall without a
            // new createBall does nothing.
            if (!m_CurrentBall || m_CurrentBall.State != BallProjectile.ProjectileStates.PreShoot)
                return;
            // Flying is what makes BallProjectile.Update start testing for hits.
            m_CurrentBall.State = BallProjectile.ProjectileStates.Flying;
            m_CurrentBall.RigidBody.isKinematic = false;
            // With the default speed of 20 and a forward of (0,0,1), the velocity is (0,0,20).
            m_CurrentBall.RigidBody.velocity = FireTransform.forward * ShootSpeed;
        }
    }
}
