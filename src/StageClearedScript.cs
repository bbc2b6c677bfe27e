/*
 * Drives the panel shown when a stage ends. Init chooses between the failed and cleared layouts
 * and wires the buttons. Init adds click handlers each time it runs, so calling it twice doubles
 * them. On a win it saves progress and starts a looping timer that calls GoToNextLevel. Update
 * ticks every registered Updateable each frame, so the timer only advances while this component is
 * active. GoToNextLevel either returns to the level pack or moves LevelScene.levelIndex forward
 * and loads that level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Util;

public class StageClearedScript : MonoBehaviour {

	public UIButton homeBtn, retryBtn, nextBtn, closeBtn;
	public UISprite grandMother;
	public UILabel stageCleared, stageFailed;
	private static readonly string HAPPY_GRANDMOTHER = "happyGrandmother";
	private static readonly string SAD_GRANDMOTHER = "sadGrandMother";
	private Util.Timer nextLevelTimer;
	private IList<Updateable> UpdateableList = new List<Updateable>();
	private LevelScene levelScene;


	/// <summary>
	/// Number of the last level, used both to stop advancing and to cap saved progress.
	/// </summary>
	public int levelsCount = 10;

	void Start () {

	}
	
	void Update() {
		if (UpdateableList != null) {
			for (int i = 0; i < UpdateableList.Count; i++) {
				UpdateableList[i].Update();
			}
		}
	}

	public void GoToNextLevel(){
		// With 10 levels, finishing level 10 returns to "LevelPackScene". Finishing level 3 sets
		// levelIndex to 4, loads "Level4" and then asks for an interstitial ad.
		if(levelsCount == LevelScene.levelIndex){
			Application.LoadLevel("LevelPackScene");
		}else{
			LevelScene.levelIndex = LevelScene.levelIndex+1; 
			Application.LoadLevel("Level"+LevelScene.levelIndex);
			AdManager.GetInstance().ShowInterstitialAd();
		}
	}

	public void Init(bool isWin){
		levelScene = Camera.main.GetComponent ("LevelScene") as LevelScene;
		//Game is failed
		if (!isWin) {
			nextBtn.gameObject.SetActive(false);
			grandMother.spriteName=SAD_GRANDMOTHER;
			stageCleared.gameObject.SetActive(false);
			stageFailed.gameObject.SetActive(true);
		}else{
			// Saved progress only moves when it is below the last level and not ahead of the level
			// just played. With saved 3, clearing level 3 saves 4, but replaying level 2 leaves it
			// at 3.
			if(PreferenceManager.GetInstance().GetCurrentLevel() < levelsCount 
			   && PreferenceManager.GetInstance().GetCurrentLevel() <= LevelScene.levelIndex){
				PreferenceManager.GetInstance().SetCurrentLevel(PreferenceManager.GetInstance().GetCurrentLevel() + 1);
			}
			grandMother.spriteName=HAPPY_GRANDMOTHER;
			nextBtn.gameObject.SetActive(true);
			stageCleared.gameObject.SetActive(true);
			stageFailed.gameObject.SetActive(false);
			// On a win every button ends up hidden, so the timer is the only way forward from this
			// panel.
			closeBtn.gameObject.SetActive(false);
			homeBtn.gameObject.SetActive(false);
			retryBtn.gameObject.SetActive(false);
			nextBtn.gameObject.SetActive(false);
			PreferenceManager.GetInstance().OpenLevel(LevelScene.levelIndex);
			
			// Looping 1.5 s timer, started at once, so GoToNextLevel fires about 1.5 s after the
			// win through Update.
			nextLevelTimer = new Util.Timer(1.5f, true, true);
			nextLevelTimer.completeTimerHandler += GoToNextLevel;
			AddUpdateable(nextLevelTimer);
		}

		// On the last level the next button stays hidden whether the stage was won or lost.
		if(levelsCount == LevelScene.levelIndex){
			nextBtn.gameObject.SetActive(false);
		}
		
		//Event listeners
		EventDelegate.Add(homeBtn.onClick, delegate() { Application.LoadLevel("LevelPackScene") ; });
		EventDelegate.Add(retryBtn.onClick, delegate() { 
			// Logs an analytics event with the level number as category and "Retry" as action
			// before reloading the same level.
			Camera.main.GetComponent<LevelScene>().googleAnalytics.LogEvent(new EventHitBuilder()
			                                                                .SetEventCategory(LevelScene.levelIndex.ToString())
			                                                                .SetEventAction("Retry")
			                                                                .SetEventLabel("-")
			                                                                .SetEventValue(1));
			Application.LoadLevel("Level"+LevelScene.levelIndex);
		});
		EventDelegate.Add(nextBtn.onClick, delegate() { GoToNextLevel() ; });
		EventDelegate.Add(closeBtn.onClick, delegate() { 
			Application.LoadLevel("LevelPackScene") ;
		});
	}

	public void AddUpdateable(Updateable updateable) { 
		UpdateableList.Add(updateable); 
	}

	public void RemoveUpdateable(Updateable updateable) {
		UpdateableList.Remove(updateable); 
	}
}
