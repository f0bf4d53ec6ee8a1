/*
 * Flicks creatures at the level objects and effects of the scenes that hold them, then checks what
 * follows. This covers bouncers, the attractor, the crate, the destroyer, switches, the teleport,
 * the sticky pad, animated props, particle effects and wall bounces. Until is the wait with an
 * exit condition: it treats each second as 60 frames and returns whether the condition held, so
 * tests both poll with it and wrap it in Assert.True. Several tests call StartMatch twice to start
 * over at another corner of the same level, and they look up the level objects again after each
 * start.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Level objects (job 20) and effects (job 21), reached by flicks in the levels that hold them.</summary>
public class LevelObjectTests : GameTest
{
    /// <summary>Steps frames until done holds, for at most that many seconds.</summary>
    private static bool Until(Func<bool> done, float seconds = 2)
    {
        // done is checked before each step, so a condition that already holds costs no frames. The
        // bound is seconds times 60 frames, for example 120 for the default 2 s.
        for (int i = 0; i < seconds * 60 && !done(); i++) { Engine.Step(); }
        // Checked once more after the loop, so a condition met on the very last step still counts.
        return done();
    }

    /// <summary>
    /// The heading is in degrees in the x-z plane, from atan2 of velocity z over x.
    /// </summary>
    private static double Heading(GameObject c) { return Math.Atan2(c.rigidbody.velocity.z, c.rigidbody.velocity.x) * 180 / Math.PI; }

    /// <summary>
    /// Gives null when no emitter of that name exists, which the tests use to see that an effect
    /// has gone.
    /// </summary>
    private static ParticleEmitter Emitter(string name) { return FindAll<ParticleEmitter>().Find(e => e.name == name); }

    [Fact]
    public void Classic2AttractorPullsAndKillsAndBouncersTurnBackAndSquish()
    {
        StartMatch("SimonLevel2", 0);
        GameObject c = FlickAt(0, Game.Find("Bouncer").transform.position);
        Vector3 way = c.rigidbody.velocity;
        float least = 100;
        Assert.True(Until(() =>
        {
            least = Math.Min(least, c.transform.localScale.y);
            // A negative dot product with the launch velocity means the creature now moves back
            // the way it came. Meanwhile the smallest y scale is tracked to catch the squish.
            return Vector3.Dot(c.rigidbody.velocity, way) < 0;
        }, 1), "not turned back");
        Play("wait 0.1");
        // The squish may still be below 70 after the turn, so the scale is also read after a
        // further 0.1 s.
        Assert.True(least < 70 || c.transform.localScale.y < 70);
        Assert.True(Heard("AudioBouncer"));

        Play("wait 4");
        Vector3 attractor = Find<Attractor>().transform.position;
        c = FlickAt(0, attractor);
        // Stops when the creature is destroyed or starts an animation, and requires the latter. At
        // that point it must be within 30 of the attractor's centre.
        Assert.True(Until(() => c == null || c.animation.isPlaying) && c != null, "reached the attractor");
        Assert.True((c.transform.position - attractor).magnitude < 30);
        Play("wait 1");
        Assert.True(c == null);
        // A creature killed by the attractor scores nothing for corner 0.
        Assert.Equal("0", Squid.Corners[0].scoreScript.GetComponent<TextMesh>().text);

        Play("wait 3.5");
        c = FlickAt(0, attractor + new Vector3(0, 0, 75)); // passes 75 above the attractor's centre
        double before = Heading(c);
        Play("wait 0.5");
        // A heading drop of more than 1 degree shows the path has bent while passing the
        // attractor.
        Assert.True(before - Heading(c) > 1, "not pulled: " + (before - Heading(c)));

        StartMatch("SimonLevel2", 3);
        Transform squish = FindAll<Bouncer>().Find(b => b.Squish).transform;
        FlickAt(3, squish.position);
        // The squish bouncer first shrinks below 0.9 on some axis, then within half a second
        // returns exactly to scale one.
        Assert.True(Until(() => Math.Min(squish.localScale.x, Math.Min(squish.localScale.y, squish.localScale.z)) < 0.9f));
        Assert.True(Until(() => squish.localScale == Vector3.one, 0.5f));
    }

    [Fact]
    public void Classic3CrateWearsDownAndBreaksAndTheDestroyerLeavesDebris()
    {
        StartMatch("SimonLevel3", 1);
        Destructable crate = Find<Destructable>();
        Vector3 at = crate.transform.position;
        FlickAt(1, at);
        // One hit must take Health under 1500 and lower the green of the crate's colour.
        Assert.True(Until(() => crate.Health < 1500));
        Assert.True(crate != null && crate.renderer.material.color.g < 1);
        // Up to three more hits, each after a 4 s wait, must break the crate, and its CratePieces
        // emitter must be present.
        for (int i = 0; i < 3 && crate != null; i++) { Play("wait 4"); FlickAt(1, at); Until(() => crate == null); }
        Assert.True(crate == null);
        Assert.NotNull(Emitter("CratePieces"));

        StartMatch("SimonLevel3", 2);
        GameObject c = FlickAt(2, Find<Destroyer>().transform.position);
        Vector3 last = Vector3.zero;
        // Keeps the creature's last velocity before the destroyer removes it. The Debris body must
        // then move within 2 degrees of that direction at 18 to 21 percent of that speed.
        Assert.True(Until(() => { if (c != null) { last = c.rigidbody.velocity; } return c == null; }));
        Rigidbody debris = FindAll<Rigidbody>().Find(r => r.name == "Debris");
        Assert.True(Vector3.Angle(debris.velocity, last) < 2);
        Assert.InRange(debris.velocity.magnitude / last.magnitude, 0.18f, 0.21f);
        Assert.True(Heard("AudioDestroyed"));
        Play("wait 0.6");
        // The debris itself is destroyed within 0.6 s.
        Assert.True(debris == null);
    }

    [Fact]
    public void Classic4SwitchesToggleTheDoorAndSpinnerAndPlayTheirCables()
    {
        StartMatch("SimonLevel4", 0);
        Switch doorSwitch = Game.Find("Switch").GetComponent<Switch>();
        Animation panel = Find<Door>().transform.GetChild(0).animation;
        AnimationState door = panel["Open"];
        Assert.True(panel.isPlaying);
        Spinner spinner = Find<Spinner>();
        // With the spinner added to the door switch's targets, one flick checks that both toggle
        // in step.
        doorSwitch.ActivatedObjects.Add(spinner); // both targets toggle together
        foreach (bool on in new[] { false, true })
        {
            FlickAtMiddle(0);
            Assert.True(Until(() => doorSwitch.TurnedOn == on));
            Engine.Step();
            float time = door.time;
            Play("wait 0.1");
            Assert.True(panel.isPlaying);
            // door.time is sampled one step after the toggle, and 0.1 s later it must have moved
            // only when the switch is on.
            Assert.Equal(on, door.time != time);
            Assert.Equal(on, spinner.TurnedOn);
            Assert.True(doorSwitch.Cables[0].animation.isPlaying);
            Assert.Equal(on ? "SwitchOn" : "SwitchOff", doorSwitch.renderer.material.name);
            Play("wait 4");
        }
        StartMatch("SimonLevel4", 3);
        Switch spinnerSwitch = Game.Find("SpinnerSwitch").GetComponent<Switch>();
        FlickAtMiddle(3);
        Assert.True(Until(() => !spinnerSwitch.TurnedOn));
        // Turning the spinner switch off sets the hinge motor's target velocity to zero.
        Assert.Equal(0, Find<Spinner>().hingeJoint.motor.targetVelocity);
        Assert.True(spinnerSwitch.Cables[0].animation.isPlaying);
    }

    [Fact]
    public void Classic5TeleportMovesWithFlashesAndStickyHolds()
    {
        StartMatch("SimonLevel5", 0);
        TeleportIn pad = Find<TeleportIn>();
        GameObject c = FlickAtMiddle(0);
        Assert.True(Until(() => Heard("AudioTeleport")));
        // The creature appears within 25 of the other pad, and both pads swap to flash materials.
        // The out-flash emitter sits exactly 100 above the far pad.
        Assert.True((c.transform.position - pad.OtherEnd.transform.position).magnitude < 25);
        Assert.Equal("TeleportInFlash", pad.renderer.material.name);
        Assert.Equal("TeleportOutFlash", pad.OtherEnd.renderer.material.name);
        Assert.Equal(pad.OtherEnd.transform.position + Vector3.up * 100, Emitter("TeleportOutFlash").transform.position);
        Assert.NotNull(Emitter("TeleportInFlash"));
        Play("wait 1.1");
        // After 1.1 s both materials are back and the in-flash emitter is gone.
        Assert.Equal("TeleportIn", pad.renderer.material.name);
        Assert.Equal("TeleportOut", pad.OtherEnd.renderer.material.name);
        Assert.Null(Emitter("TeleportInFlash"));

        StartMatch("SimonLevel5", 3);
        c = FlickAt(3, Find<Sticky>().transform.position);
        // Reaching the sticky pad shows as the creature's mass becoming 100000. It must then hold
        // still, with zero velocity, a second later.
        Assert.True(Until(() => c.rigidbody.mass == 100000));
        Vector3 at = c.transform.position;
        Assert.True((at - Find<Sticky>().transform.position).magnitude < 100);
        Assert.Equal(100000, c.rigidbody.mass);
        Assert.True(c.rigidbody.freezeRotation);
        Play("wait 1");
        Assert.Equal(at, c.transform.position);
        Assert.Equal(Vector3.zero, c.rigidbody.velocity);

        StartMatch("PuzzleLevel2");
        FlickAtMiddle(0);
        // A flick toward the middle of PuzzleLevel2 must score one for corner 0 within 2 s.
        Assert.True(Until(() => Squid.Corners[0].scoreScript.Score == 1));
    }

    [Fact]
    public void Classic10AnimationsLoopAsSetAndTheSkullStaysUpright()
    {
        Game.Start("SimonLevel10");
        Play("wait 0.2");
        Animation fan = Find<SpeedAlterer>().animation, seaweed = Find<AnimationStartTime>().animation;
        Assert.Equal(2, fan["Spin"].speed);
        // At speed 2, after 0.2 s, the spin time is about 0.4. The sway is about 0.7 and reads the
        // same a second later.
        Assert.InRange(fan["Spin"].time, 0.35f, 0.45f);
        Assert.InRange(seaweed["Sway"].time, 0.65f, 0.75f); // started 0.5 s in
        Play("wait 1");
        Assert.True(fan.isPlaying && seaweed.isPlaying);
        Assert.InRange(seaweed["Sway"].time, 0.65f, 0.75f); // one loop later
        Transform skull = Find<Skull>().transform;
        // The skull's forward vector must point along world up, with no z roll to two decimals.
        Assert.True((skull.forward - Vector3.up).magnitude < 1e-3f, "skull forward " + skull.forward);
        Assert.Equal(0, skull.eulerAngles.z, 2);
    }

    [Fact]
    public void Classic11VortexDrawsParticlesInAndBubblesGrowthEases()
    {
        Game.Start("SimonLevel11");
        Play("wait 1");
        ConvergeOnPoint vortex = Find<ConvergeOnPoint>();
        Vector3 target = vortex.transform.position + vortex.target;
        Particle[] particles = vortex.particleEmitter.particles;
        Assert.NotEmpty(particles);
        // Born 50 from the target and drifting away from it, each is drawn in as it ages.
        foreach (Particle p in particles) { Assert.True((p.position - target).magnitude < 25 + 25 * p.energy + 1); }
        ParticleAnimator bubbles = Find<SlowDownGrowth>().GetComponent<ParticleAnimator>();
        // The bubbles' growth is about 0.5 at 1 s and has eased to exactly zero by 2.1 s.
        Assert.InRange(bubbles.sizeGrow, 0.45f, 0.55f);
        Play("wait 1.1");
        Assert.Equal(0, bubbles.sizeGrow);
    }

    [Fact]
    public void Classic8GravityParticlesHideOnlyAtTheEnd()
    {
        StartMatch("SimonLevel8", 0);
        GameObject particles = Find<GravityParticleScript>().gameObject;
        // The assert inside the condition fails at once if the particles go inactive before the
        // end game shows. The test waits up to 120 s for them to hide.
        Assert.True(Until(() => { Assert.True(particles.active || Squid.ShowEndGame); return !particles.active; }, 120));
    }

    [Fact]
    public void AFlickedCreatureTrailsAndSquishesWithASoundOnAWall()
    {
        StartMatch("PuzzleLevel1");
        GameObject c = Squid.Corners[0].ballCreator.currentObject;
        Play("press 180 180", "drag 180 160", "drag 180 130", "drag 180 30", "release 180 30");
        // kept tracks the smallest ratio between the speeds of consecutive frames, which the wall
        // bounce sets. least tracks the smallest x scale, which shows the squish.
        float speed = c.rigidbody.velocity.magnitude, kept = 1, least = 100;
        Until(() =>
        {
            float now = c.rigidbody.velocity.magnitude;
            kept = Math.Min(kept, now / speed);
            speed = now;
            least = Math.Min(least, c.transform.localScale.x);
            // The wait ends when a ShortTrail emitter appears, so the bounce sound and squish must
            // have happened by then.
            return Emitter("ShortTrail") != null;
        });
        Assert.True(Heard("AudioBouncesSlimy"));
        Assert.True(least < 70);
        Assert.InRange(kept, 0.7f, 0.75f); // a medium keeps 3/4 of its speed on a static wall (and drag)
        ParticleEmitter trail = Emitter("ShortTrail");
        Play("wait 0.2");
        // The trail sits 100 below the creature, and its minimum emission equals the creature's
        // speed to one decimal.
        Assert.Equal(c.transform.position - Vector3.up * 100, trail.transform.position);
        Assert.Equal(c.rigidbody.velocity.magnitude, trail.minEmission, 1);
        Assert.NotEmpty(trail.particles);
        // The creature is gone within 10 s, and its trail 0.1 s after that.
        Assert.True(Until(() => c == null, 10));
        Play("wait 0.1");
        Assert.True(trail == null);
    }
}
