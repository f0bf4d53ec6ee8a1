/*
 * Join tile for one corner before a match. A click or touch gives the corner to a human by
 * enabling ballMoverNew and disabling aiScript, and a later click returns the tile to its
 * unselected look once a two-second lock has passed. The properties forward to the CornerManager.
 * In single-team games and on Kongregate a click selects and starts the game at once. When
 * squidFlick reports the game started, Update deactivates the tile a single time.
 */
using UnityEngine;

public class AddUser : MonoBehaviour, IClickable {

    public Material userMaterial;
    public Material userMaterialSelected;
    public CornerManager cornerManager;

    public GameObject playerImage;
    bool gameStarted = false;

    public bool selected = false;

    float timeCanRemove;

    #region Corner manager properties

    public BallCreator ballCreator
    {
        get
        {
            return cornerManager.ballCreator;
        }
    }

    public GameObject corner
    {
        get
        {
            return cornerManager.corner;
        }
    }

    public SphereTrigger launchArea
    {
        get
        {
            return cornerManager.launchArea;
        }
    }

    public SphereCollider launchCollider
    {
        get
        {
            return cornerManager.launchCollider;
        }
    }

    public SquidFlick squidFlick
    {
        get
        {
            return cornerManager.squidFlick;
        }
    }

    public AIScript aiScript
    {
        get
        {
            return cornerManager.aiScript;
        }
    }

    public BallMoverNew ballMoverNew
    {
        get
        {
            return cornerManager.ballMoverNew;
        }
    }

    #endregion

    
    void Start () {
        // Corner activation goes through CornerManager, and the next line re-activates this tile.
        SetActive(false);
        
        gameObject.active = true; 

        ((SphereCollider)collider).radius = .008f;
	}

    void Update()
    {
        // For two seconds after Select the tile's renderer is hidden.
        if (Time.time < timeCanRemove && selected)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
        }

        // The gameStarted flag makes this hand-off run once.
        if (!gameStarted && squidFlick.gameStarted)
        {
            gameObject.active = false;
            gameStarted = true;
            playerImage.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Touch input follows the same path as a mouse click.
    /// </summary>
    void FingerBegin(Touch evt)
    {
        OnClick();
    }

    void SetActive(bool active)
    {
        cornerManager.SetActive(active);
    }

    public void OnClick()
    {
        if (squidFlick.gameStarted)
        {
            return;
        }

        // These early paths call Select but return before the toggle below, so selected is left
        // unchanged.
        if (PlatformInfo.GetPlatformType() == PlatformType.Kongregate)
        {
            Select();
            squidFlick.StartButtonClicked(true);
            AudioHelper.PlayClick();
            return;
        }
        else if (squidFlick.GetNumTeams() == 1)
        {
            Select();
            squidFlick.StartButtonClicked(true);
            AudioHelper.PlayClick();
            return;
        }

        if (!selected)
        {
            Select();
        }
        else
        {
            // A Deselect refused within the lock leaves selected true.
            if (!Deselect())
            {
                return;
            }
        }

        this.selected = !this.selected;
    }

    void Select()
    {
        SetActive(true);
        ballMoverNew.gameObject.active = true;
        aiScript.gameObject.active = false;
        renderer.material = userMaterialSelected;
        transform.localScale = new Vector3(18800, 0, 7100);
        playerImage.renderer.enabled = true;
        animation.Stop();
        // Opens the two-second window during which Deselect refuses and Update hides the tile.
        timeCanRemove = Time.time + 2;
        squidFlick.PlayJoinGame();
    }

    bool Deselect()
    {
        if (Time.time < timeCanRemove)
        {
            return false;
        }

        renderer.material = userMaterial;
        playerImage.renderer.enabled = false;
        transform.localScale = new Vector3(16400, 0, 12400);
        animation.Play();
        SetActive(false);
        squidFlick.PlayJoinGame();

        return true;
    }
}
