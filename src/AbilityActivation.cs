/*
 * Ability button for one corner. ActivateAbility triggers the ability on the corner's last
 * launched ball once it has left the launch area and shows the pressed material. Half a second
 * later Update switches to the no-ability material and sets Disabled. Nothing here clears
 * Disabled, so after that each call returns early, and CharacterDied disables the button sooner if
 * that ball dies.
 */
using UnityEngine;

public class AbilityActivation : MonoBehaviour
{
    public BallCreator ballCreator;
    private float? deactivateTime;
    public Material pressed;
    private SquidFlick squidFlick;
    public Material noAbility;
    public Material ability;
    public CornerManager cornerManager;
    public bool Disabled;

    // Use this for initialization
    private void Start()
    {
        ResizeBoxCollider();
        squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
    }

    private void ResizeBoxCollider()
    {
        // Resizes only when the collider is a BoxCollider; otherwise it is left as it is.
        var collidercast = collider as BoxCollider;
        if (collidercast == null)
        {
            return;
        }

        collidercast.size = new Vector3(.02f, .01f, .02f);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Disabled)
        {
            return;
        }

        if (deactivateTime != null && Time.time > deactivateTime)
        {
            Disabled = true;
            deactivateTime = null;
            renderer.material = noAbility;
        }

        // While the AI controls the corner, the button always shows the no-ability material.
        if (cornerManager.AIActive)
        {
            renderer.material = noAbility;
        }
    }

    /// <summary>
    /// Returns true when the ability fires and also when already disabled; returns false when any
    /// check fails.
    /// </summary>
    public bool ActivateAbility(bool force)
    {
        if (Disabled)
        {
            return true;
        }

        // A pending deactivateTime blocks a second press during the half-second pressed state.
        if (ballCreator == null || ballCreator.lastObject == null || deactivateTime != null || !squidFlick.GameRunning)
        {
            return false;
        }

        // Presses are refused while the AI is active unless force is set, which AIScript passes.
        if (ballCreator.aiScript.gameObject.active && !force)
        {
            return false;
        }

        var ballInfo = ballCreator.lastObject.GetComponent<BallInfo>();
        if (ballInfo == null)
        {
            return false;
        }
        if (ballInfo.IsInArea)
        {
            return false;
        }
        // Without force, the ability fires only while the last launched object is still the
        // current one.
        var isLastAndCurrent = ballCreator.currentObject == ballCreator.lastObject;

        if (isLastAndCurrent || force)
        {
            ballInfo.ActivateAbility();

            ballCreator.AbilityActivated();

            renderer.material = pressed;
            deactivateTime = Time.time + .5f;
            return true;
        }

        return false;
    }

    public void CharacterDied(GameObject ball)
    {
        if (ballCreator.lastObject == ball)
        {
            renderer.material = noAbility;
            Disabled = true;
        }
    }

    public void NextBallSpawned()
    {
        if (Disabled)
        {
            return;
        }
    }

    internal void LeftArea()
    {
        // Drops a pending deactivation, so Update will not disable the button from that press.
        deactivateTime = null;
    }
}
