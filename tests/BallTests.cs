/*
 * Tests for the projectile balls and body-part helpers, each run on a fresh scene that gets a
 * hand-built character and gun. Character() and Gun() put all the objects in place, and Fire()
 * presses and releases Fire1 and then steps frames until the ball leaves the Flying state. Each
 * test then checks what the ball and the character's rigidbodies look like afterwards. Times are
 * passed to Run in steps of 0.1 s, so a case such as "gone between 2.8 and 3.1 s" sets a window
 * and not an exact moment.
 */
using System;
using JalriTec;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class BallTests : SceneTest
{
    // A character 5.3 ahead of the fire point: hips at the fire point's height, head above.
    static AICharacterControlCustom Character()
    {
        // The body stays inactive until its parts and components are set up, so AddComponent does
        // not start the character before its colliders exist.
        var body = new GameObject("Character");
        body.SetActive(false);
        foreach (var part in new[] { BodyParts.Hips, BodyParts.Head })
        {
            var go = new GameObject(part.ToString(), typeof(Collider), typeof(Rigidbody), typeof(BodyColliderScript));
            go.transform.SetParent(body.transform);
            // The hips sit at the fire point's height of 1, so a ball shot along +z from (0,1,0)
            // reaches them after about 5.3 / 10 = 0.53 s.
            go.transform.position = new Vector3(0, part == BodyParts.Hips ? 1f : 2.5f, 5.3f);
            // Parts start kinematic, so the tests can tell that a hit made a part physical by
            // seeing isKinematic turn false.
            go.GetComponent<Rigidbody>().isKinematic = true;
            go.GetComponent<BodyColliderScript>().bodyPart = part;
            go.GetComponent<BodyColliderScript>().ParentObject = body;
        }
        var ai = body.AddComponent<AICharacterControlCustom>();
        body.AddComponent<RagdollManager>();
        body.SetActive(true);
        return ai;
    }

    /// <summary>
    /// These tests treat index 0 as the hips and index 2 as the head.
    /// </summary>
    static Rigidbody Part(AICharacterControlCustom ai, int index) { return ai.RagdollManager.getBodyPartInfo(index).rigidBody; }

    static PlayerShootScript Gun<T>(Action<T> setup = null) where T : BallProjectile
    {
        var prefab = new GameObject(typeof(T).Name, typeof(Rigidbody), typeof(SphereCollider), typeof(T));
        // The prefab is registered under "Balls/<type name>" before setup runs, so a test's
        // changes to fields such as force or up_force are on the prefab when the gun spawns a ball
        // from it.
        Resources.Add("Balls/" + typeof(T).Name, prefab);
        setup?.Invoke(prefab.GetComponent<T>());
        var gun = new GameObject("Gun", typeof(PlayerShootScript)).GetComponent<PlayerShootScript>();
        gun.FireTransform = new GameObject("FirePoint").transform;
        gun.FireTransform.position = new Vector3(0, 1, 0);
        gun.ProjectilePrefab = prefab.GetComponent<T>();
        // ShootSpeed 10 gives the launch speed that the velocity checks below expect.
        gun.ShootSpeed = 10f;
        return gun;
    }

    // Presses and releases Fire1, then lets the ball fly until it hits.
    static T Fire<T>(Action<T> setup = null) where T : BallProjectile
    {
        // Fire1 is held for 0.1 s (one frame). For the inflatable ball this gives a hit strength
        // of 1.6.
        Gun(setup);
        Input.SetButton("Fire1", true);
        Run(0.1f);
        Input.SetButton("Fire1", false);
        Run(0.1f);
        var ball = UnityEngine.Object.FindObjectOfType<T>();
        // Up to ten more frames (1 s) are allowed, which is enough to cover the 5.3 distance to
        // the character. With no target the ball comes back still Flying.
        for (int i = 0; i < 10 && ball.State == BallProjectile.ProjectileStates.Flying; i++)
            Run(0.1f);
        return ball;
    }

    [Fact]
    public void FireLaunchesABallAlongTheFirePoint()
    {
        var gun = Gun<HarpoonBallProjectile>();
        gun.FireTransform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        // While shooting is disabled, holding Fire1 must not spawn a ball.
        gun.m_DisableShooting = true;
        Input.SetButton("Fire1", true);
        Run(0.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<HarpoonBallProjectile>());

        gun.m_DisableShooting = false;
        // The button is released and pressed again, so the shot comes from a new press after
        // shooting is enabled again.
        Input.SetButton("Fire1", false);
        Run(0.1f);
        Input.SetButton("Fire1", true);
        Run(0.1f);
        var ball = UnityEngine.Object.FindObjectOfType<HarpoonBallProjectile>();
        Assert.Equal(BallProjectile.ProjectileStates.Flying, ball.State);
        Assert.NotNull(ball.OnHit);
        Near(new Vector3(0, 1, 0), ball.transform.position);
        // The fire point was turned to face +x, so the speed of 10 is expected along x and not
        // along the default +z.
        Near(new Vector3(10, 0, 0), ball.RigidBody.velocity);
    }

    [Fact]
    public void InflatableBallGrowsWhileHeldAndFollowsTheFirePoint()
    {
        var gun = Gun<InflatableBall>();
        Input.SetButton("Fire1", true);
        Run(0.1f);
        var ball = UnityEngine.Object.FindObjectOfType<InflatableBall>();
        // After one 0.1 s frame of holding, the expected scale is 0.16 and the hit strength is
        // 1.6. After 10 s they stop at 1 and 10.
        Near(Vector3.one * 0.16f, ball.transform.localScale);
        Assert.Equal(1.6f, ball.CurrentHitStrength, 3);
        // Moving the fire point while the ball is held must move the ball with it.
        gun.FireTransform.position = new Vector3(0, 2, 0);
        Run(0.1f);
        Near(new Vector3(0, 2, 0), ball.transform.position);
        Run(10f);
        Near(Vector3.one, ball.transform.localScale);
        Assert.Equal(10f, ball.CurrentHitStrength, 3);

        Input.SetButton("Fire1", false);
        Run(0.1f);
        Assert.Equal(BallProjectile.ProjectileStates.Flying, ball.State);
        // On release the ball flies along the fire point's unrotated forward (+z) at ShootSpeed
        // 10.
        Near(new Vector3(0, 0, 10), ball.RigidBody.velocity);
    }

    [Fact]
    public void HarpoonPinsTheCharacterThenLetsItGo()
    {
        var ai = Character();
        var ball = Fire<HarpoonBallProjectile>(b => b.force = 2f);
        // A harpoon that hits stays attached to the hips at local zero, turns kinematic, and
        // pushes the hips and head forward at the expected speeds while the character ignores
        // further hits.
        Assert.Same(Part(ai, 0).transform, ball.transform.parent);
        Near(Vector3.zero, ball.transform.localPosition);
        Assert.True(ball.RigidBody.isKinematic);
        Assert.False(Part(ai, 0).isKinematic);
        Near(new Vector3(0, 0, 29), Part(ai, 0).velocity);
        Near(new Vector3(0, 0, 9), Part(ai, 2).velocity);
        Assert.True(ai.IgnoreHit);

        // The pin lasts between 2.8 and 3.1 s. After that, hits are accepted again and the hips go
        // back to kinematic.
        Run(2.8f);
        Assert.True(ai.IgnoreHit);
        Run(0.3f);
        Assert.False(ai.IgnoreHit);
        Assert.True(Part(ai, 0).isKinematic);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HarpoonIsDestroyedOnARefusedHit(bool pinned)
    {
        // With pinned false the ragdoll refuses the hit. With pinned true it would accept the hit,
        // but the character already ignores hits. In both cases the harpoon is expected to be
        // destroyed and the hips left untouched.
        var ai = Character();
        ai.RagdollManager.AcceptHit = pinned;
        ai.IgnoreHit = pinned;
        var ball = Fire<HarpoonBallProjectile>();
        Assert.False(ball);
        Assert.True(Part(ai, 0).isKinematic);
    }

    [Fact]
    public void HarpoonStopsOnALayerOutsideItsMask()
    {
        // A mask of 1 contains only layer 0. No character is built here, so Fire returns the ball
        // still Flying.
        var ball = Fire<HarpoonBallProjectile>(b => b.collidingLayers = 1);
        var wall = new GameObject("Wall", typeof(Collider));
        // The wall starts on layer 0, which is inside the mask, so this collision must not stop
        // the ball.
        ball.gameObject.SendMessage("OnCollisionEnter", new Collision(wall.GetComponent<Collider>()));
        Assert.Equal(BallProjectile.ProjectileStates.Flying, ball.State);
        wall.layer = 8;
        // On layer 8, which is outside the mask, the ball must stop: its velocity drops to zero
        // and collisions turn off.
        ball.gameObject.SendMessage("OnCollisionEnter", new Collision(wall.GetComponent<Collider>()));
        Assert.Equal(BallProjectile.ProjectileStates.Done, ball.State);
        Near(Vector3.zero, ball.RigidBody.velocity);
        Assert.False(ball.SphereCollider.enabled);
        Assert.False(ball.RigidBody.detectCollisions);
    }

    [Fact]
    public void SoapBubbleLiftsTheCharacterThenDropsIt()
    {
        var ai = Character();
        var ball = Fire<SoapBallProjectile>(b => b.up_force = 2f);
        // The expected position (0, 1.75, 5.3) sits halfway between the hips at height 1 and the
        // head at 2.5, with the bubble scaled to 2.5.
        Near(Vector3.one * 2.5f, ball.transform.localScale);
        Near(new Vector3(0, 1.75f, 5.3f), ball.transform.position);
        Assert.Same(ai.RagdollManager.RootTransform, ball.transform.parent);
        // Every body part index from 0 to 10 is expected to get the upward extra force set by
        // up_force.
        for (int i = 0; i < 11; i++)
            Near(new Vector3(0, 2, 0), ai.RagdollManager.getBodyPartInfo(i).extraForce);
        // The bubble lasts between 2.8 and 3.1 s. Once it is destroyed, the extra force is cleared
        // and hits are no longer ignored.
        Run(2.8f);
        Assert.True(ball);
        Run(0.3f);
        Assert.False(ball);
        Near(Vector3.zero, ai.RagdollManager.getBodyPartInfo(0).extraForce);
        Assert.False(ai.IgnoreHit);
        // After the bubble pops, the hips stay physical for between 4.8 and 5.1 more seconds
        // before turning kinematic again.
        Run(4.8f);
        Assert.False(Part(ai, 0).isKinematic);
        Run(0.3f);
        Assert.True(Part(ai, 0).isKinematic);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InflatableBallOnlyPlaysAHitReaction(bool accepted)
    {
        var ai = Character();
        ai.RagdollManager.AcceptHit = accepted;
        var ball = Fire<InflatableBall>();
        Assert.True(ball);
        Assert.True(Part(ai, 0).isKinematic);
        // The inflatable ball survives the hit and the hips stay kinematic. When the hit is
        // accepted, they are expected to get a forward speed of 1.6, equal to the hit strength
        // after the one-frame hold in Fire.
        Near(new Vector3(0, 0, accepted ? 1.6f : 0f), Part(ai, 0).velocity);
    }

    [Fact]
    public void TriggerZonesMakeTheCharacterJumpAndCrouch()
    {
        var ai = Character();
        // The trigger must tell the character's own collider apart from a body-part collider.
        var body = ai.gameObject.AddComponent<Collider>();
        var part = Part(ai, 0).GetComponent<Collider>();
        var jump = new GameObject("Jump", typeof(Trigger));
        jump.GetComponent<Trigger>().m_TriggerType = TriggerTypes.Jump;
        var crouch = new GameObject("Crouch", typeof(Trigger));
        crouch.GetComponent<Trigger>().m_TriggerType = TriggerTypes.Crouch;

        jump.SendMessage("OnTriggerEnter", body);
        // Leaving the jump zone must not clear m_Jump.
        jump.SendMessage("OnTriggerExit", body);
        Assert.True(ai.m_Jump);
        // A body-part collider entering the crouch zone must not make the character crouch.
        crouch.SendMessage("OnTriggerEnter", part);
        Assert.False(ai.m_Crouch);
        crouch.SendMessage("OnTriggerEnter", body);
        Assert.True(ai.m_Crouch);
        crouch.SendMessage("OnTriggerExit", body);
        Assert.False(ai.m_Crouch);
    }

    [Fact]
    public void SignFollowsItsParentFacingTheCamera()
    {
        // The camera stays at the origin, so facing it from (0,0,10) means a forward of (0,0,-1),
        // and from (10,0,0) a forward of (-1,0,0).
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        var parent = new GameObject("Enemy");
        parent.transform.position = new Vector3(0, 0, 10);
        var sign = new GameObject("Sign", typeof(SignCarrier));
        sign.GetComponent<SignCarrier>().parent = parent.transform;
        Run(0.1f);
        Near(new Vector3(0, 0, 10), sign.transform.position);
        Near(new Vector3(0, 0, -1), sign.transform.forward);
        parent.transform.position = new Vector3(10, 0, 0);
        Run(0.1f);
        Near(new Vector3(-1, 0, 0), sign.transform.forward);
    }

    [Fact]
    public void BodyPartsFindTheirColliderEffectAndRagdoll()
    {
        // A ColliderScript with no body around it is expected to fail Initialize.
        Assert.False(new GameObject("Lone", typeof(ColliderScript)).GetComponent<ColliderScript>().Initialize());
        var ai = Character();
        var hips = Part(ai, 0).GetComponent<BodyColliderScript>();
        var head = Part(ai, 2).GetComponent<BodyColliderScript>();
        Assert.True(hips.Initialize());
        Assert.Same(hips.GetComponent<Collider>(), hips.Collider);
        Assert.Same(ai.RagdollManager, head.ParentRagdollManager);

        var fallback = new GameObject("BloodFX");
        // The blood effects are registered after the character is built. particleHit is read
        // afterwards, so the hips are expected to get "BloodFX" and the head "Blood".
        Resources.Add("Game/Particle/BloodFX", fallback);
        Assert.Same(fallback, hips.particleHit);
        var blood = new GameObject("Blood");
        Resources.Add("Game/Particle/Blood", blood);
        Assert.Same(blood, head.particleHit);
    }
}
