/*
 * Runs one flicked game piece from spawn to removal. Start builds its helpers and an outline copy.
 * Update measures movement and schedules removal once the piece has neither collided nor moved for
 * a type-dependent time. LateUpdate reports a stop to BallCreator, checks goals, pins the piece to
 * a fixed height and tunes its trail. ActivateAbility fires one per-type ability: small pieces
 * split in two, medium ones boost and blast neighbours, and large ones grow heavy. The flags
 * destroying, abilityActivated, particleFired, extraDragOn and hasSplit keep those steps from
 * repeating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallInfo : MonoBehaviour
{
    // Public
    public bool InMainArea = false;
    public int Team = 0;
    public BallCreator BallCreator = null;
    public float MaxSpeed = 100;
    public BallType ballType = BallType.LargeGuy;
    public GameObject outline;

    /// <summary>
    /// While true, the piece is skipped by medium blasts, sends no stop report and is never removed
    /// by the idle countdown in Update.
    /// </summary>
    public bool InArea = false;
    public bool IsInArea { get { return InArea; } }

    private bool abilityActivated = false;
    /// <summary>
    /// Frame-to-frame displacement, refreshed in Update from lastFramePosition.
    /// </summary>
    private Vector3 lastMove = new Vector3();
    private Vector3 lastFramePosition = new Vector3();
    /// <summary>
    /// Makes the stop report to BallCreator go out at most once from LateUpdate.
    /// </summary>
    private bool stoppedSent = false;

    public float pushbackFactor = 0;
    /// <summary>
    /// When set and passed by Time.time, Update runs the medium ability directly, but only before
    /// ActivateAbility has run; DoMediumGuyAbility clears it so it fires once.
    /// </summary>
    public float? explodeTime;
    
    public GameObject particleSystem = null;
    public GameObject particleSystem2 = null;

    // Using different countdown to make sure all extra objects of exploded objects get destroyed
    public float lastCollisionTime;
    public float lastMovedTime;

    // LargeGuy
    private float lockedYAxisHeight = 0;

    // Splitting
    public bool nextObjectMoving = false;

    // Squish
    public List<GoalTrigger> enteredGoals;
    public List<GoalTrigger> inGoals;

    /// <summary>
    /// Set only on the two copies made by a split; it blocks a second split and picks the smaller
    /// trail, the shorter countdown and the small shrink clip.
    /// </summary>
    bool hasSplit = false;

    // Store previous drag
    float olddrag;
    float oldMass;

    /// <summary>
    /// Marks an active large ability. It blocks a repeat, makes collisions shove other bodies,
    /// exempts the piece from medium blasts, enables rolling and lengthens the idle countdown.
    /// </summary>
    bool extraDragOn = false;

    public SquidFlick squidFlick;

    /// <summary>
    /// Ensures each ability's particles and audio play at most once per piece.
    /// </summary>
    private bool particleFired = false;

    private float age = 0;
    private bool moved = false;

    public Squisher squisher;

    public GameObject TrailParticleEmitter = null;
    private GameObject currentTrailParticleEmitter = null;
    public GameObject ShortTrailParticleEmitter = null;
    private GameObject currentShortTrailParticleEmitter = null;
    public GameObject DeathObject;

    /// <summary>
    /// Set by the first DestroyAfterSeconds run that reaches the shrink step; it also stops
    /// LateUpdate from copying scale onto the outline, so the outline's own shrink shows.
    /// </summary>
    bool destroying = false;

    public int cornerID = -1;

    void Start()
    {
        // Squisher gets this object and is driven from here through Update and OnCollisionEnter.
        squisher = new Squisher ( gameObject ) ;

        // The outline field starts as a prefab and is swapped for a scene copy, or cleared in low
        // quality, so every later outline step is skipped by its null checks.
        if (outline != null)
        {
            if (QualityHelper.IsLowQuality())
            {
                outline = null;
            }
            else
            {
                outline = (GameObject)Instantiate(outline, transform.position, transform.rotation); 
            }
        }

        lastFramePosition = transform.position;
        lastCollisionTime = Time.time;
        lastMovedTime = Time.time;

        lockedYAxisHeight = 0;

        enteredGoals = new List<GoalTrigger>();
        inGoals = new List<GoalTrigger>();

        // Needs an object tagged SquidFlick carrying a SquidFlick component; the call chain throws
        // otherwise.
        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();

        InMainArea = true;

        // Zero thresholds keep the physics engine from sleeping the body on its own; LateUpdate
        // snaps slow motion to zero instead.
        rigidbody.sleepVelocity = 0;
        rigidbody.sleepAngularVelocity = 0;
    }

    /// <summary>
    /// Acts only on a change from true to false: it moves the piece to layer 9, tells BallCreator,
    /// schedules removal in 20 seconds, starts the short trail and sets the angular drag. Other
    /// calls do nothing, so InArea is never set true here.
    /// </summary>
    public void SetInArea(bool inArea)
    {
        if ( InArea && !inArea)
        {
            gameObject.layer = 9; // LeftPlayArea layer (so it collides with the bouncers only - see Physics in project settings)

            if (BallCreator != null)
            {
                BallCreator.LeftArea(false);
            }

            if (!inArea)
            {
                DestroyObjectAfterSeconds(20);
            }

            InArea = inArea;

            if (!InArea)
            {
                CreateShortParticle();
                rigidbody.angularDrag = 0.7f;
            }
        }
    }

    /// <summary>
    /// In low quality no emitter is created and the size step is skipped through the null check.
    /// For example, a split small piece gets size 40, and an unsplit one gets 60.
    /// </summary>
    private void CreateShortParticle()
    {
        // trail
        if (ShortTrailParticleEmitter == null)
        {
            return;
        }

        if (!QualityHelper.IsLowQuality())
        {
            currentShortTrailParticleEmitter = (GameObject)Instantiate(ShortTrailParticleEmitter);
        }

        // 70 also covers any type without a case.
        int size = 70;

        switch (ballType)
        {
        case BallType.LargeGuy:
            size = 80;
            break;

        case BallType.MediumGuy:
            size = 70;
            break;

        case BallType.SmallGuy:
            size = hasSplit ? 40 : 60;
            break;

        }

        if (currentShortTrailParticleEmitter != null)
        {
            currentShortTrailParticleEmitter.particleEmitter.minSize = size;
            currentShortTrailParticleEmitter.particleEmitter.maxSize = size;
        }
    }

    public void DestroyObjectAfterSeconds(int time)
    {
        StartCoroutine(DestroyAfterSeconds(time));
    }

    /// <summary>
    /// Coroutine behind every delayed removal; the destroying flag makes the first run to reach the
    /// shrink step the only one that plays it and calls Destroy. Other runs end at the destroying
    /// checks, so repeated calls from Update and SetInArea do no harm.
    /// </summary>
    IEnumerator DestroyAfterSeconds(int time)
    {
        // A run started while a removal is under way ends here.
        if (destroying)
        {
            yield break;
        }

        // For example, time 20 waits 19.9 s and then plays the 0.1 s shrink; time 0 becomes 0.1,
        // skips the wait and shrinks at once.
        const float animTime = 0.1f;
        float realTime = Mathf.Max(animTime, time);

        if (realTime != animTime)
        {
            yield return new WaitForSeconds(realTime - animTime);
        }

        // Checked again because another run may have started the shrink during this wait.
        if (destroying)
        {
            yield break;
        }

        destroying = true;

        // Without an Animation the object is destroyed right away. With one, ShrinkOnDeath is
        // indexed without a null check, so that clip must exist.
        if (animation != null)
        {
            animation["ShrinkOnDeath"].enabled = !hasSplit;
            if (animation["ShrinkOnDeathSmall"] != null)
            {
                animation["ShrinkOnDeathSmall"].enabled = hasSplit;
            }

            animation.Play();

            if (outline != null)
            {
                outline.animation["ShrinkOnDeath"].enabled = !hasSplit;
                if (outline.animation["ShrinkOnDeathSmall"] != null)
                {
                    outline.animation["ShrinkOnDeathSmall"].enabled = hasSplit;
                }

                outline.animation.Play();
            }

            yield return new WaitForSeconds(animTime);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Moves the piece back inside the MainFieldTrigger collider bounds on x and z, inset by 10.
    /// For example, with x bounds -500 to 500, x 600 becomes 490. It does nothing if no object has
    /// that tag.
    /// </summary>
    public void LeftMainArea()
    {
        GameObject mainField = GameObject.FindGameObjectWithTag("MainFieldTrigger");

        if (mainField == null)
        {
            return;
        }

        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, mainField.collider.bounds.min.x + 10, mainField.collider.bounds.max.x - 10),
            transform.position.y,
            Mathf.Clamp(transform.position.z, mainField.collider.bounds.min.z + 10, mainField.collider.bounds.max.z - 10));

    }

    // Trigger checks
    public void EnterTrigger(GameObject obj)
    {
        // Clearing first keeps only the most recent goal, so inGoals holds at most one entry and
        // CheckForGoingInHole reads index 0.
        inGoals.Clear();
        inGoals.Add(obj.GetComponent<GoalTrigger>());
    }

    public void ExitTrigger(GameObject obj)
    {
        // Removes only a matching entry; leaving a goal that is not stored changes nothing.
        inGoals.Remove(obj.GetComponent<GoalTrigger>());
    }

    /// <summary>
    /// Runs at most once per piece. The stop report comes first, then the type's ability, then the
    /// SquidFlick notice, then the flag.
    /// </summary>
    public void ActivateAbility()
    {
        if (abilityActivated)
        {
            return; // ability already activated
        }

        // This must precede the ability because the small split clears BallCreator.
        SendStoppedOrAbilityFired();

        switch (ballType)
        {
            case BallType.SmallGuy:
            DoSmallGuyAbility();
            break;

            case BallType.MediumGuy:
            DoMediumGuyAbility();
            break;

            case BallType.LargeGuy:
            DoLargeGuyAbility();
            break;
        }
        
        squidFlick.AbilityHasBeenActivated();
        
        abilityActivated = true;
    }
    
    /// <summary>
    /// The flag is set even with no BallCreator, so LateUpdate does not try again.
    /// </summary>
    private void SendStoppedOrAbilityFired()
    {
        if (BallCreator != null)
        {
            BallCreator.StoppedOrAbilityFired();
        }

        stoppedSent = true;
    }

    // SQUISH - small guy splits
    void DoSmallGuyAbility()
    {
        if (hasSplit)
        {
            return;
        }

        // For example, velocity (0,0,100) gives the direction (0,0,1) and side (-1,0,0). The
        // copies start 25 units to either side and head about 14 degrees off course (4 forward to
        // 1 sideways) at the original speed. With zero velocity both vectors normalise to zero, so
        // both copies share one spot and stay still.
        Vector3 normVelocity = gameObject.rigidbody.velocity;
        normVelocity.Normalize();

        Vector3 side = Vector3.Cross(normVelocity, new Vector3(0, 1, 0));
        side.y = 0;
        side.Normalize();

        float dist = 25;
        Vector3 norm1 = normVelocity * 4 + side;
        norm1.Normalize();
        Vector3 norm2 = normVelocity * 4 - side;
        norm2.Normalize();

        Vector3[] poss = new Vector3[]
        {
            transform.position + side * dist,
            transform.position - side * dist,
        };

        Vector3[] dirs = new Vector3[]
        {
            norm1 * gameObject.rigidbody.velocity.magnitude,
            norm2 * gameObject.rigidbody.velocity.magnitude,
        };

        gameObject.transform.position += Vector3.up * 100; // Move to off screen to avoid them colliding with something

        List<GameObject> newObjects = new List<GameObject>();

        for (int i = 0; i < 2; i++)
        {
            // Each copy clones this object, including this component, so the fields below are
            // overwritten on the copy.
            GameObject newObj = (GameObject)Instantiate(gameObject, poss[i], gameObject.transform.rotation);
            newObj.rigidbody.velocity = dirs[i];
            newObj.rigidbody.angularVelocity = gameObject.rigidbody.angularVelocity + GetRandomVector(-100,100);

            // Each copy is scaled to 75 and gets a third of the mass.
            newObj.transform.localScale = new Vector3(75, 75, 75);
            newObj.rigidbody.mass = gameObject.rigidbody.mass / 3;

            newObjects.Add(newObj);

            BallInfo bi = newObj.GetComponent<BallInfo>();
            if (bi != null)
            {
                // Copies count as out of area and already reported, and they cannot split again.
                // They take over the BallCreator and join SquidFlick's pieces.
                bi.InArea = false;
                bi.InMainArea = true;
                bi.stoppedSent = true;
                bi.nextObjectMoving = true;
                bi.hasSplit = true;
                bi.BallCreator = this.BallCreator;
                bi.CreateShortParticle();

                squidFlick.AddBall(bi);
            }
        }

        if (BallCreator != null)
        {
            BallCreator.SplitOccurred(newObjects);
        }

        // Clearing it means the original's OnDisable reports neither LastObjectDied nor LeftArea;
        // the copies now carry the creator.
        BallCreator = null;

        if (particleSystem != null && !particleFired && !QualityHelper.IsLowQuality())
        {
            GameObject particle = (GameObject)GameObject.Instantiate(particleSystem, gameObject.transform.position, Quaternion.identity);
            GameObject.Destroy(particle, 1);
        }
        if (particleSystem2 != null && !particleFired && !QualityHelper.IsLowQuality())
        {
            GameObject particle = (GameObject)GameObject.Instantiate(particleSystem2, gameObject.transform.position, Quaternion.identity);
            GameObject.Destroy(particle, 1);
        }

        if (!particleFired)
        {
            squidFlick.PlayAudioSplit(Team);
        }

        particleFired = true;

        // The original goes at once, without the shrink coroutine.
        Destroy(gameObject);
    }

    Vector3 GetRandomVector(float min, float max)
    {
        return new Vector3(
            Random.Range(min, max),
            Random.Range(min, max),
            Random.Range(min, max));
    }

    // LARGE GUY - SQUISH - Increase Size + Drag
    void DoLargeGuyAbility()
    {
        if (extraDragOn)
        {
            return;
        }

        // Saved before the change so the originals survive a later restore.
        olddrag = gameObject.rigidbody.drag;
        oldMass = gameObject.rigidbody.mass;

        extraDragOn = true;

        float newDrag = 10;
        gameObject.rigidbody.drag = newDrag;
        gameObject.rigidbody.angularDrag = 7.5f;

        // For example, mass 1 becomes 10, which makes the piece hard for others to move.
        float factor = 10; 
        gameObject.rigidbody.mass *= factor;

        float scale = 120;

        transform.localScale = new Vector3(scale, scale, scale);

        squisher.StopResizing();

        // particle
        if (particleSystem != null && !particleFired && !QualityHelper.IsLowQuality())
        {
            // The effect is placed ahead of the piece along its travel, 100 below it. At speed
            // 1000 the multiplier is 2, so it sits 120 ahead with a world velocity of 150.
            Vector3 normVelocity = gameObject.rigidbody.velocity;
            float speed = normVelocity.magnitude;
            normVelocity.Normalize();

            float velocityMultiplier = MapVelocityToMultiplier(speed);

            Vector3 offset = new Vector3(0, -100, 0);

            GameObject part = (GameObject)GameObject.Instantiate(particleSystem, gameObject.transform.position + normVelocity * 60 * velocityMultiplier + offset, gameObject.transform.rotation);
            ParticleEmitter emitter = part.GetComponent<ParticleEmitter>();
            emitter.worldVelocity = normVelocity;
            emitter.worldVelocity *= 75 * MapVelocityToMultiplier(speed);
            emitter.transform.forward = normVelocity;
            Destroy(part, 2.5f); 
        }

        if (!particleFired)
        {
            squidFlick.PlayAudioStop();
        }

        particleFired = true;
    }

    /// <summary>
    /// Speed is capped at 2000 and mapped linearly: 0 gives 1, 1000 gives 2, and 2000 or more gives
    /// 3.
    /// </summary>
    float MapVelocityToMultiplier(float speed)
    {
        const int maxSpeed = 2000;
        float actualSpeed = Mathf.Min(maxSpeed, speed);

        // Maps from 1 - 3
        return ((actualSpeed / maxSpeed) * 2) + 1;
    }

    // MEDIUM GUY - SQUISH - Forward boost and push away nearby objects
    void DoMediumGuyAbility()
    {
        // Clearing it keeps Update from running this ability again.
        explodeTime = null;

        float explodeRadius = 300;

        float innerFactor = 500;
        float outerFactor = 1000000;

        // Forward Boost
        {
            // VelocityChange adds 1500 to the speed along the current heading, whatever the mass.
            // A still piece has no heading, so it gets no boost.
            Vector3 normVelocity = rigidbody.velocity;
            if (normVelocity.magnitude > 0)
            {
                normVelocity.Normalize();

                rigidbody.AddForce(normVelocity * 1500, ForceMode.VelocityChange);
            }
        }

        // Add explosion forces
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Ball");

        // The tag search includes this object, which the go != gameObject check excludes. Objects
        // without BallInfo pass no filters and are still pushed.
        foreach (GameObject go in gos)
        {
            BallInfo ballInfo = go.GetComponent<BallInfo>();

            if (ballInfo != null)
            {
                if (ballInfo.InArea)
                {
                    continue;
                }

                Vector3 dir = ballInfo.transform.position - gameObject.transform.position;
                float magnitude = dir.magnitude;

                if (magnitude > explodeRadius)
                {
                    continue;
                }

                if (magnitude == 0)
                {
                    continue;
                }

                // Large pieces with the ability active are left unmoved.
                if (ballInfo.ballType == BallType.LargeGuy && ballInfo.extraDragOn)
                {
                    continue;
                }
            }

            if (go != gameObject)
            {
                // The explosion radius of 500 exceeds the 300 filter, so every piece that passed
                // gets a force that fades with distance.
                go.rigidbody.AddExplosionForce(outerFactor, transform.position, innerFactor);
            }
        }

        // particle
        if (particleSystem != null && !particleFired && !QualityHelper.IsLowQuality())
        {
            GameObject part = (GameObject)GameObject.Instantiate(particleSystem, gameObject.transform.position, gameObject.transform.rotation);
            GameObject.Destroy(part, 2.5f);
        }

        if (particleSystem2 != null && !particleFired && !QualityHelper.IsLowQuality())
        {
            GameObject part = (GameObject)GameObject.Instantiate(particleSystem2, gameObject.transform.position, gameObject.transform.rotation);
            GameObject.Destroy(part, 1f);
        }

        if (!particleFired)
        {
            squidFlick.PlayAudioExplode(Team);
            PlayClip(squidFlick.GetVOExplode());
        }

        particleFired = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        const int FACTOR = 3000;

        lastCollisionTime = Time.time;

        if (squisher != null)
        {
            squisher.OnCollisionEnter(collision);
        }

        // If a different object hits a Large Token, add a ridiculous push to the owner
        if (collision.rigidbody != null)
        {
            // A large piece with the ability active shoves anything with a rigidbody that hits it.
            // The push is an impulse of 3000 along the flattened contact normal.
            if (ballType == BallType.LargeGuy && extraDragOn)
            {
                Vector3 normVelocity = collision.contacts[0].normal;
                normVelocity.y = 0;
                normVelocity.Normalize();

                collision.rigidbody.AddForce(-normVelocity * FACTOR, ForceMode.Impulse);
            }
        }
    }

    /// <summary>
    /// lastSoundPlayed is static, so the 0.1 s gap is shared by all pieces and only one sound plays
    /// per gap. A bouncer hit wins over a wall hit. A voice line is added when the speed exceeds
    /// 100.
    /// </summary>
    public void PlayAudio(bool wallHit, bool bouncerHit,float volume)
    {
        const float DELAY = 0.1f; // delay between sounds being played

        if (Time.time - lastSoundPlayed > DELAY)
        {
            lastSoundPlayed = Time.time;

            if (bouncerHit)
            {
                squidFlick.PlayAudioBouncer(volume);
            }
            else if (wallHit)
            {
                squidFlick.PlayAudioBounce(volume, Team);
            }
            else
            {
                squidFlick.PlayAudioCollision(volume, Team);
            }

            // say something
            if (rigidbody != null && rigidbody.velocity.magnitude > 100)
            {
                PlayClip(squidFlick.GetVOBounce());
            }
        }
    }

    /// <summary>
    /// Also runs on Destroy. It removes the outline copy and the trail and reports to BallCreator;
    /// after a split the original has none, so its reports are skipped.
    /// </summary>
    void OnDisable()
    {
        if (outline != null)
        {
            Destroy(outline);
        }
        if (currentShortTrailParticleEmitter != null)
        {
            StopShortEmittingTrail();
        }

        if (BallCreator != null)
        {
            BallCreator.LastObjectDied(gameObject);
        }

        if (InArea && BallCreator != null)
        {
            BallCreator.LeftArea(true);
        }
    }

    void StopEmittingTrail()
    {
    }

    /// <summary>
    /// Emission is switched off before the object is destroyed.
    /// </summary>
    void StopShortEmittingTrail()
    {
        if (currentShortTrailParticleEmitter == null)
        {
            return;
        }

        currentShortTrailParticleEmitter.particleEmitter.emit = false;

        Destroy(currentShortTrailParticleEmitter);
    }

    void Update()
    {
        age += Time.deltaTime;

        Vector3 curPos = transform.position;
        lastMove = curPos - lastFramePosition;
        lastFramePosition = curPos;

        // A shift over 0.1 units in one frame counts as movement and restarts the idle clock.
        float minMove = 0.1f;
        moved = (lastMove.magnitude > minMove);
        if (moved)
        {
            lastMovedTime = Time.time;
        }

        if (squisher != null)
        {
            squisher.Update();
        }
        
        // add an extra check, incase special effects deletes the ball
        // instead remove it if its been standing still in the field for 5 seconds
        float COUNTDOWN = 5;
        // The countdown is 12 s for a large piece with the ability, 7 s without it, 1 s for a
        // split small piece, 3 s for an unsplit one, and 5 s otherwise. For example, a split copy
        // resting alone is gone about 1.1 s later.
        if (ballType == BallType.LargeGuy)
        {
            COUNTDOWN = extraDragOn ? 12 : 7;
        }
        else if (ballType == BallType.SmallGuy)
        {
            COUNTDOWN = hasSplit ? 1 : 3;
        }

        bool touchedCountdown = (Time.time - lastCollisionTime) > COUNTDOWN;
        bool movedCountdown = (Time.time - lastMovedTime) > COUNTDOWN;

        // The condition stays true every frame until removal, so a coroutine starts each frame;
        // the destroying checks end the extras.
        if (touchedCountdown && movedCountdown && !InArea)
        {
            StartCoroutine(DestroyAfterSeconds(0));
        }

        if (abilityActivated)
        {
            // all the following checks can only be used before abilty is used
            return;
        }

        if (explodeTime != null)
        {
            if (Time.time > explodeTime)
            {
                DoMediumGuyAbility();
            }
        }
    }

    void LateUpdate()
    {
        const float threshold = 1.0f;

        // Speed at or below 1 counts as stopped. The snap to zero further down makes this
        // reachable on the next frame.
        if (gameObject.rigidbody.velocity.magnitude <= threshold && !stoppedSent && !InArea && BallCreator != null)
        {
            SendStoppedOrAbilityFired();
        }

        // This may call Destroy, which takes effect after the frame, so the steps below still run.
        CheckForGoingInHole();

        // Both the transform and the rigidbody are set, so physics cannot drift the piece off its
        // fixed height, which is always 0.
        transform.position = new Vector3(transform.position.x, lockedYAxisHeight, transform.position.z);

        if (transform.rigidbody != null)
        {
            transform.rigidbody.position = transform.position;
        }

        if (outline != null)
        {
            // The outline copy follows 50 units below with the same rotation.
            outline.transform.position = gameObject.transform.position + Vector3.down * 50;
            outline.transform.rotation = gameObject.transform.rotation;
            if (!destroying)
            {
                outline.transform.localScale = gameObject.transform.localScale;
            }
        }

        // Emission equals speed. Below 500, energy and growth are lerped: at speed 250 the energy
        // is 0.3 and sizeGrow is -0.75. At 500 or more, the last values stay.
        bool shouldKeepParticle = !InArea && !abilityActivated;
        if (shouldKeepParticle)
        {
            if (currentShortTrailParticleEmitter != null)
            {
                float trail = rigidbody.velocity.magnitude * 1f;

                // Cut-off
                float cutOffSpeed = 500f;

                if (trail < cutOffSpeed)
                {
                    float intensity = Mathf.Lerp(0.4f, 0.2f, trail/cutOffSpeed);

                    currentShortTrailParticleEmitter.particleEmitter.minEnergy = intensity;
                    currentShortTrailParticleEmitter.particleEmitter.maxEnergy = intensity;

                    float shrink = Mathf.Lerp(-0.6f, -0.9f, trail / cutOffSpeed);

                    currentShortTrailParticleEmitter.GetComponent<ParticleAnimator>().sizeGrow = shrink;
                }

                currentShortTrailParticleEmitter.particleEmitter.minEmission = trail;
                currentShortTrailParticleEmitter.particleEmitter.maxEmission = trail;
            }
        }

        if (gameObject.rigidbody.isKinematic == false)
        {
            // Speeds under 5 are zeroed, and tiny spins are zeroed too, so pieces settle instead
            // of creeping.
            if (gameObject.rigidbody.velocity.magnitude < 5f)
            {
                gameObject.rigidbody.velocity = Vector3.zero;
            }

            // fix the rotation
            if (gameObject.rigidbody.angularVelocity.magnitude < 0.1f)
            {
                gameObject.rigidbody.angularVelocity = Vector3.zero;
            }
        }
        if (currentShortTrailParticleEmitter != null)
        {
            // The trail is kept 100 units below the piece.
            currentShortTrailParticleEmitter.transform.position = transform.position - Vector3.up * 100;
        }

        RollLargeSquidOnGravity();
    }

    /// <summary>
    /// Applies a steady torque about -x only to a moving large piece with the ability active, when
    /// the level has gravity.
    /// </summary>
    private void RollLargeSquidOnGravity()
    {
        const int ROLLSPEED = 20;
        if (ballType != BallType.LargeGuy || !extraDragOn || squidFlick.LevelGravity.magnitude == 0)
        {
            return;
        }

        // fix for big squids (and medium squids) going backwards by themselves (due to angular velocity on collision)
        if (rigidbody.velocity.magnitude < 0.001f)
        {
            return;
        }

        rigidbody.AddTorque(-ROLLSPEED, 0, 0, ForceMode.Acceleration);
    }

    void CheckForGoingInHole()
    {
        if (inGoals.Count == 0)
        {
            return;
        }

        // Only the first stored goal is checked. A goal for BOTH accepts any team; otherwise its
        // enum value minus one must equal Team, so Team 0 needs value 1.
        if (inGoals[0].GoalTeam != GoalTrigger.GoalTeams.BOTH && ((int)inGoals[0].GoalTeam) - 1 != Team)
        {
            return;
        }

        if (BallCreator != null)
        {
            BallCreator.InHole(this);
        }

        squidFlick.PlayAudioGoal();
        squidFlick.PlayVOGoal();

        // A medium piece from team 0 adds a chicken goal, but only when team 0 is a player team.
        if ((ballType == BallType.MediumGuy && Team == 0) && squidFlick.PlayerTeams().Contains(Team))
        {
            squidFlick.AddChickenGoal();
        }

        // Scores one point through the goal, then removes the piece, which fires OnDisable's
        // reports.
        inGoals[0].AddPoints(this, 1);

        Destroy(gameObject);
    }

    void TurnOffExtraDrag()
    {
        if (extraDragOn)
        {
            gameObject.rigidbody.drag = olddrag;
            gameObject.rigidbody.angularDrag = olddrag;
            gameObject.rigidbody.mass = oldMass;

            transform.localScale = new Vector3(100, 100, 100);

            squisher.StopResizing();

            extraDragOn = false;
        }
    }

    bool IsStopped()
    {
		return gameObject.rigidbody.velocity.magnitude == 0;
    }

    /// <summary>
    /// Needs a DeathObject with a rigidbody. Its speed is capped at 5000 and then cut to 20%, so
    /// 8000 gives 1000 and 2000 gives 400. Only the y spin is kept.
    /// </summary>
    internal void KilledByDestroyer()
    {
        GameObject explosion = GameObject.Instantiate(DeathObject, transform.position, transform.rotation) as GameObject;

        Vector3 vel = rigidbody.velocity;
        const float CAPTOP = 5000;
        if (vel.magnitude > CAPTOP)
        {
            vel.Normalize();
            vel *= CAPTOP;
        }
        vel *= 0.2f;

        explosion.rigidbody.velocity = vel;
        explosion.rigidbody.angularVelocity = new Vector3(0, rigidbody.angularVelocity.y, 0);
        Destroy(explosion, 0.5f);

        Destroy(gameObject);

        squidFlick.PlayAudioDestroyed();
        squidFlick.PlayVODeath();
    }

    private static float lastSoundPlayed = 0;

    /// <summary>
    /// Nothing plays while the end game shows or when the clip is null. Otherwise the clip goes to
    /// this object's AudioSource.
    /// </summary>
    private void PlayClip(AudioClip clip)
    {
        if (squidFlick.ShowEndGame)
        {
            return;
        }
        if (clip != null)
        {
            audio.clip = clip;
            AudioHelper.PlayAudio(audio);
        }
    }

    internal void PlayAudioFlick()
    {
        PlayClip(squidFlick.GetVOFlick());
    }
}
