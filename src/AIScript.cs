/*
 * Computer player for one corner: it gathers the scene's AIHint markers for its corner, waits
 * after each new squid spawns, then pushes the squid's rigidbody toward a hint-based target or in
 * a random direction. NewSquidSpawned sets currentSquid and nextFireTime, and Update fires once
 * that time passes while the squid is still in the launch area. When the squid leaves the area,
 * LeftArea may schedule nextAbilityTime, and Update then calls FireAbility. Both the aim spread
 * and the reaction delay grow with this team's lead over the runner-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIScript : MonoBehaviour
{
    /// <summary>
    /// Filled once from Start; hints marked CornerPosition.None are kept for every corner.
    /// </summary>
    private List<AIHint> launchHints = new List<AIHint>();
    public GameObject currentSquid;
    public GameObject lastSquid;
    public bool leftSide;
    public bool bottomSide;
    /// <summary>
    /// Null means no shot is pending, so Update never fires until NewSquidSpawned sets it.
    /// </summary>
    private float? nextFireTime;
    public CornerManager CornerManager;
    private float? nextAbilityTime;
    private SquidFlick squidFlick;
    private int? nextAbilityFirePercent;
    private bool gameBegun;
    public BallCreator ballCreator
    {
        get
        {
            return CornerManager.ballCreator;
        }
    }

    public AbilityActivation abilityActivator
    {
        get
        {
            return CornerManager.abilityActivator;
        }
    }

    public int Team
    {
        get
        {
            return CornerManager.Team;
        }
    }
    void Start()
    {
        SetupToLaunchDirections();
        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
        // Hidden until squidFlick.gameStarted turns it back on in Update.
        renderer.enabled = false;
    }
    private void SetupToLaunchDirections()
    {
        AddHints();
    }
    private void AddHints()
    {
        var allHints = FindObjectsOfType(typeof(AIHint));

        var currentCorner = CornerManager.cornerID;

        foreach (AIHint hint in allHints)
        {
            // cornerID is cast to CornerPosition, so the two numberings must match for hints to be
            // kept.
            if (hint.CornerPosition != (CornerPosition)currentCorner &&
               hint.CornerPosition != CornerPosition.None)
            {
                continue;
            }

            this.launchHints.Add(hint);
        }
    }
    private int GetHighestScore()
    {
        int highest = 0;
        foreach (var score in squidFlick.scores)
        {
            if (score == null)
            {
                continue;
            }

            if (score.Score > highest)
            {
                highest = score.Score;
            }
        }

        return highest;
    }

    /// <summary>
    /// Returns the second-largest non-null team score, counting this team too. For scores 5, 3, 7:
    /// highest becomes 5 (second stays 0), 3 sets second to 3, then 7 moves 5 into second, so 5 is
    /// returned. With a tie such as 7, 7, the second 7 goes to second.
    /// </summary>
    private int GetSecondHighestScore()
    {
        int highest = 0;
        int second = 0;

        foreach (var score in squidFlick.teamScores)
        {
            if (score == null)
            {
                continue;
            }

            if (score.Score > highest)
            {
                if (highest != 0)
                {
                    second = highest;
                }
                highest = score.Score;
            }
            else if (score.Score > second)
            {
                second = score.Score;
            }
        }

        return second;
    }

    /// <summary>
    /// Own score minus the runner-up. With scores 7, 5, 3 and this team on 7 the result is 2; as
    /// runner-up it is 0; further back it is negative.
    /// </summary>
    private int PointsAhead()
    {
        return squidFlick.teamScores[Team].Score - GetSecondHighestScore();
    }

    // Update is called once per frame
    void Update()
    {
        if (squidFlick.GameTrulyStarted() && !gameBegun)
        {
            gameBegun = true;
        }

        if (squidFlick.gameStarted)
        {
            renderer.enabled = true;
        }

        // Checked before the currentSquid test, because the ability is scheduled after the squid
        // has left and currentSquid has been cleared.
        if (nextAbilityTime != null && Time.time > nextAbilityTime)
        {
            FireAbility();
        }

        if (currentSquid == null)
        {
            return;
        }


        // The squid that has left becomes lastSquid, which ShouldFireAbility measures.
        if (!currentSquid.GetComponent<BallInfo>().IsInArea)
        {
            lastSquid = currentSquid;
            currentSquid = null;
            return;
        }

        if (nextFireTime == null || Time.time < nextFireTime)
        {
            return;
        }

        if (currentSquid.rigidbody != null)
        {
            Fire();
        }
    }

    private void FireAbility()
    {
        // Cleared first, so each LeftArea schedule leads to at most one attempt.
        nextAbilityTime = null;

        if (!ShouldFireAbility())
        {
            return;
        }

        // force is true, so ActivateAbility accepts the call even though the AI object is active.
        abilityActivator.ActivateAbility(true);
    }

    private bool ShouldFireAbility()
    {
        if (lastSquid == null)
        {
            return false;
        }

        var distance = (lastSquid.transform.position - ballCreator.transform.position).magnitude;
        // A LargeGuy still within 300 units of the ball creator does not trigger the ability.
        if (distance < 300f && lastSquid.GetComponent<BallInfo>().ballType == BallType.LargeGuy)
        {
            return false;
        }

        return true;
    }

    private void Fire()
    {
        if (currentSquid == null)
        {
            return;
        }

        // Reset so that only a hint read while aiming this shot can override LeftArea's default
        // chance.
        nextAbilityFirePercent = null;

        var forceToApply = GetNextForceToApply();

        currentSquid.rigidbody.AddForce(forceToApply);
        ballCreator.MovedNewObject();
        // If the squid is still in the area after 5 seconds, Update fires again.
        nextFireTime = Time.time + 5f;
    }

    private Vector3 GetNextForceToApply()
    {
        // Falls back to a random push when no hints exist or none applies to this ball type and
        // goal.
        if (launchHints.Count == 0)
        {
            return GetRandomForce();
        }

        var forceToStopInGoal = GetForceToStopInGoal();
        if (!forceToStopInGoal.HasValue)
        {
            return GetRandomForce();
        }

        return forceToStopInGoal.Value;
    }

    private Vector3 GetRandomForce()
    {
        // The x and z signs come from the corner's side: positive when leftSide or bottomSide is
        // set, negative otherwise.
        var x = leftSide ? UnityEngine.Random.Range(0f, 1f) : UnityEngine.Random.Range(-1f, 0f);
        var z = bottomSide ? UnityEngine.Random.Range(0f, 1f) : UnityEngine.Random.Range(-1f, 0f);

        // The integer Range excludes 300000; the result is scaled by the squid's mass.
        var forceToApply = UnityEngine.Random.Range(150000, 300000) * currentSquid.rigidbody.mass;

        var toGoal = new Vector3(x, 0, z);
        var forceToApplyVector = forceToApply * toGoal;
        
        var magnitude = forceToApplyVector.magnitude;

        if (magnitude != 0)
        {
            forceToApplyVector.Normalize();
            // The length is clamped to 800000–15000000 in the same direction. With mass 1, force
            // 200000 and direction (0.5, 0, 0.5), the length is about 141421 and is raised to
            // 800000.
            forceToApplyVector = forceToApplyVector * Mathf.Clamp(magnitude, 800000, 15000000);
        }
        else
        {
            // The length is zero only when both x and z came out 0; the method then recurses with
            // new random values.
            return GetRandomForce();
        }

        return forceToApplyVector;
    }

    private Vector3? GetForceToStopInGoal()
    {
        var launchDirection = GetLaunchDirection(currentSquid.GetComponent<BallInfo>().ballType);
        if (!launchDirection.HasValue)
        {
            return null;
        }

        var direction = launchDirection.Value;
        // Height is dropped so the push stays horizontal. For (30, 5, 40) the length is 50, giving
        // 3500 × mass along (0.6, 0, 0.8).
        direction.y = 0;
        var directionMagnitude = direction.magnitude;

        var forceToApply = directionMagnitude * 70f * currentSquid.rigidbody.mass;
        
        direction.Normalize();      
        
        return (direction * forceToApply);
    }

    /// <summary>
    /// Makes one candidate vector per applicable hint, with its length as the intended push
    /// distance, and picks one uniformly; the integer Range excludes Count, so the index is valid.
    /// Returns null when no candidate is made.
    /// </summary>
    private Vector3? GetLaunchDirection(BallType ballType)
    {
        List<Vector3> possibleDirections = new List<Vector3>();

        foreach (var hint in launchHints)
        {
            // An empty IncludeTypes list accepts every ball type.
            if (hint.IncludeTypes.Count > 0 &&
                !hint.IncludeTypes.Contains(ballType))
            {
                continue;
            }

            var teamGoal = squidFlick.GetGoal(hint.goalIndex, Team);
            // Hints whose goal is missing or not rendered are skipped.
            if (teamGoal == null || !teamGoal.renderer.enabled)
            {
                continue;
            }

            var rubberBandMultiplier = GetRubberBandMultiplier();

            var directionToHint = (hint.transform.position - ballCreator.transform.position);
            var magnitude = directionToHint.magnitude;
            var powerRangeCalc = UnityEngine.Random.Range(-hint.powerRange, hint.powerRange) * rubberBandMultiplier;
            // The distance to the hint, plus powerAboveBelow, plus a scaled random offset. With
            // distance 100, powerAboveBelow 10, powerRange 5 and multiplier 2, the length falls
            // between 100 and 120.
            var powerAboveBelowCalc = magnitude + hint.powerAboveBelow + powerRangeCalc;
            
            directionToHint.Normalize();

            // Random yaw in degrees around world up, widened by the same multiplier.
            var angleRangeCalculated = UnityEngine.Random.Range(-hint.angleRange, hint.angleRange) * rubberBandMultiplier;
            var rotationQuaternion = Quaternion.AngleAxis(angleRangeCalculated, Vector3.up);

            directionToHint = rotationQuaternion * directionToHint;

            possibleDirections.Add(directionToHint * powerAboveBelowCalc);

            if (hint.abilityUsageChanceSet)
            {
                // A hint with abilityUsageChanceSet replaces the chance LeftArea uses for the
                // ability after this shot.
                this.nextAbilityFirePercent = hint.abilityUsageChance;
            }
        }

        if (possibleDirections.Count == 0)
        {
            return null;
        }

        return possibleDirections[UnityEngine.Random.Range(0, possibleDirections.Count)];
    }

    /// <summary>
    /// Gives 1 when behind or level, 2 at two points ahead, and at most 3 from four points ahead.
    /// </summary>
    private float GetRubberBandMultiplier()
    {
        var pointsAhead = PointsAhead();
        if (pointsAhead < 0)
        {
            return 1;
        }

        // one point ahead = more spay. Half a point of extra spray to the multiplier.
        return Mathf.Max(1, Mathf.Min(3, (pointsAhead * .5f + 1)));
    }

    internal void LeftArea(GameObject currentObject)
    {
        // The integer Range gives 0–99, and the test is <=, so a chance of 60 passes 61 times in
        // 100.
        var random = UnityEngine.Random.Range(0, 100);

        // Small squids default to 90 and others to 60, unless a hint set nextAbilityFirePercent.
        var isSmall = currentSquid != null && currentSquid.GetComponent<BallInfo>().ballType == BallType.SmallGuy;
        var okAbilityPercent = isSmall ? 90 : 60;
        if (nextAbilityFirePercent != null)
        {
            okAbilityPercent = nextAbilityFirePercent.Value;
        }

        if (random <= okAbilityPercent)
        {
            // The ability is tried 1 to 3 seconds later.
            this.nextAbilityTime = Time.time + UnityEngine.Random.Range(1f, 3f);
        }
        else
        {
            this.nextAbilityTime = null;
        }
    }

    internal void NewSquidSpawned(GameObject obj)
    {
        var pointsAhead = PointsAhead();
        this.currentSquid = obj;

        // Adds nothing below a two-point lead, otherwise half a second per point; a lead of 4 adds
        // 2 seconds to AIDifficulty.
        var feignWeakness = pointsAhead < 2 ? 0 : (pointsAhead * .5f);
        var diff = squidFlick.AIDifficulty + feignWeakness;

        this.nextFireTime = Time.time + diff;
    }
}
