/*
 * Shows an image for the number of selected teams on the pre-game screen, and starts the game when
 * it is clicked or tapped while visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumPlayersImage : MonoBehaviour
{
	private SquidFlick squidFlick;

	public List<Material> PlayerMaterials;

	// Use this for initialization
	void Start()
	{
		squidFlick = GameObject.FindGameObjectWithTag("SquidFlick").GetComponent<SquidFlick>();
	}
	
	// Update is called once per frame
	void Update()
	{
		int selected = squidFlick.TeamsSelected();
        bool visible = this.IsVisible();
        renderer.enabled = visible;

        // Example: 2 teams selects PlayerMaterials[1], while 0 teams or too many keeps the current
        // material.
        int materialIndex = selected - 1;
		if (materialIndex >= 0 && materialIndex < PlayerMaterials.Count)
		{
			renderer.material = PlayerMaterials[materialIndex];
		}
	}
    
    public bool IsVisible()
    {
        bool showPlayersSelect = !squidFlick.gameStarted &&
                                 (squidFlick.TeamsSelected() > 0 || squidFlick.DebugAIOnlyPlaying) &&
                                 !squidFlick.PauseMenuShown;

        // Menu buttons, or an end screen that has a next level, take priority and hide the image.
        bool showButtons = squidFlick.ShowMenuButtons || (squidFlick.ShowEndGame && squidFlick.GetNextLevelID() != -1);
        return showPlayersSelect && !showButtons;
    }

    void FingerBegin(Touch evt)
    {
        this.OnClick();
    }

    public void OnClick()
    {
        // A hidden image can still be clicked, so this check stops an invisible button from
        // starting the game.
        if (!this.IsVisible())
        {
            return;
        }
        
        squidFlick.PlayUnPause();
        squidFlick.StartButtonClicked(true);
    }
}
