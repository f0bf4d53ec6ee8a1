/*
 * A level-select button that hides at first, is revealed after a staggered delay, shows a locked
 * material when too few games of its mode have been played, and when clicked turns on loading
 * screens and loads that level's scene. Start finds the SquidFlick and LevelsData objects by tag,
 * hides the button and applies locking. Update then reveals it once Time.time passes showTime. The
 * game mode comes from the scene's SquidFlick when there is one, otherwise from the GameMode
 * field. With isInGame set, the reveal logic is skipped and InGameLevelUnlock enables clicks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectClicked : MonoBehaviour {
	
	public int levelID;
	bool locked;
	LevelsData levelsData;
	float showTime;
	
	public bool isInGame;
	
	public List<Material> LevelNumberMaterials;
	public Material LockedMaterial;
	
	SquidFlick squidFlick;
	public TextMesh levelHighScore;
	
	public GameObject loadingText;
	public bool enabledInGame;
	
	public bool playAudio;
	
	public GameMode GameMode;
	
	// Use this for initialization
	void Start () {
		GameObject squidFlickObject = GameObject.FindGameObjectWithTag("SquidFlick");
		if(squidFlickObject != null) {
			squidFlick = squidFlickObject.GetComponent<SquidFlick>();
		}
		
		// Count > levelID guards the index: levelID 3 needs at least 4 materials.
		if(transform.childCount > 0 && LevelNumberMaterials != null && LevelNumberMaterials.Count > levelID) {
			transform.GetChild(0).renderer.material = LevelNumberMaterials[levelID];
		}
		
		GameObject levelsDataPrefab = GameObject.FindGameObjectWithTag("LevelsData");
		if(levelsDataPrefab!=null) {
			levelsData = GameObject.FindGameObjectWithTag("LevelsData").GetComponent<LevelsData>();
		}
		
		// Hiding comes first so nothing shows before showTime. LockLevel may then replace the
		// material set above.
		ShowHide(false);
		LockLevel();
		
		// The reveal starts one second after Start, and SetPauseTime can move it.
		showTime = Time.time + 1f;
	}
	
	void ShowHide(bool show) {
		if(isInGame) {
			return;
		}
		
		// Without children, only show decides visibility. With children, the line setting
		// renderer.enabled below overrides it.
		renderer.enabled = show;
		// The reveal is staggered per level: with levelID 4, the parts appear 0.3 s after
		// showTime.
		bool visible = (Time.time > showTime + (levelID * 0.075f));
		
		if(transform.childCount > 0) {
			//isInGame onclick doesn't work if the child renderer is not enabled
			transform.GetChild(0).renderer.enabled = show && visible;
			// This assumes a second child exists whenever any child does.
			transform.GetChild(1).renderer.enabled = show && visible;
			renderer.enabled = show && visible;
			
			// animationPlayed makes the animation and sound run once, on the first visible frame.
			if(show && !animationPlayed && visible) {
				animation.Play();
				animationPlayed = true;
				
				if(playAudio && audio != null) {
					AudioHelper.PlayAudio(audio);
				}
			}
			
		}
	}
	
	void LockLevel() {
		if(levelsData == null) {
			return;
		}
		
		GameMode gameMode = squidFlick == null ? GameMode : squidFlick.PerLevelInfo.GameMode;
		
		int gamesPlayed = GameCounts.GetGamesPlayed(gameMode);
		// The button stays unlocked once games played reach the threshold. For example, a
		// threshold of 5 with 3 games played locks it.
		if(gamesPlayed >= levelsData.GetUnlockLevel(gameMode, levelID)) {
			return;
		}
		locked = true;
		
		transform.GetChild(0).renderer.material = LockedMaterial;
		
		Vector3 scale = transform.localScale;
		// Dividing by the parent's scale keeps the lock image's resulting size fixed. A parent x
		// scale of 10 gives a child x of 145/10/2 = 7.25.
		transform.GetChild(0).localScale = new Vector3(145f / scale.x / 2f, 1f, 160f / scale.z / 2f);
	}
	
	public void Update() {
		if(Time.time > showTime) {
			ShowHide(true);
		}
	}
	
	void FingerBegin(Touch evt) {
		OnClick();
	}
	
	public void OnClick() {
		// A click is ignored when locked, when the button is hidden outside a game, or when it is
		// in game but not yet enabled by InGameLevelUnlock.
		if(locked) {
			return;
		}
		if(!renderer.enabled && !isInGame) {
			return;
		}
		if(isInGame && !enabledInGame) {
			return;
		}
		
		GameObject[] loadingScreens = GameObject.FindGameObjectsWithTag("LoadingScreen");
		foreach(GameObject loadingScreen in loadingScreens){
			loadingScreen.renderer.enabled = true;
		}
		GameObject[] loadingHighScores = GameObject.FindGameObjectsWithTag("LoadingHighScore");
		foreach(GameObject loadingHighScore in loadingHighScores){
			loadingHighScore.renderer.enabled = true;
		}
		
		GameMode gameMode = squidFlick == null ? GameMode : squidFlick.PerLevelInfo.GameMode;
		
		// Scene names are the mode's name plus a 1-based number, so levelID 0 loads the name with
		// "1".
		string levelName = SquidFlick.GetLevelName(gameMode) + (levelID + 1);
		
		if(levelHighScore != null) {
			// The high score is read before loading so the loading screen can show it. It defaults
			// to 0 when none is saved.
			int levelHighscore = PlayerPrefs.GetInt(PlayerPrefStrings.LeaderboardPrefix+levelName, 0);
			levelHighScore.text = levelHighscore.ToString();
		}
		
		if(isInGame && squidFlick != null) {
			squidFlick.ShowLoadingScreen();
		}
		if(isInGame) {
			// Clearing the saved corners means SetupPlayerPositions adds no players in the next
			// level.
			PlayerPositions.ClearPlayerPosition();
		}
		AudioHelper.PlayLevelSelect();
		Application.LoadLevel(levelName);
	}
	
	bool animationPlayed;
	
	internal void SetPauseTime(float pauseTime) {
		// showTime is set pauseTime seconds from now, which delays the reveal.
		showTime = Time.time + pauseTime;
	}
	
	
	/// <summary>
	/// The parameter shadows the field, hence this.levelID.
	/// </summary>
	internal void InGameLevelUnlock(int levelID) {
		transform.GetChild(1).renderer.enabled = true;
		this.levelID = levelID;
		enabledInGame = true;
	}
}
