/*
 * Runs one level of the game. Start selects a mode from itemColor and levelType and gathers the
 * tagged scene items to find into itemsList. Except on memory levels, it then builds the carousel,
 * an optional counter panel, hint handling and a one-second level timer. Update ticks the timers
 * each frame through UpdateableList. TimerHandle counts down levelTime and ends the level: it is a
 * win when the items are found and a loss when time runs out, and either way the stage-cleared
 * panel is shown. The persistent musicObject from the menu supplies the background music source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;
using Facebook;

public class LevelScene : MonoBehaviour
{
	/// <summary>
	/// Passed to the hint Timer that Start creates when hintsCount is zero or less.
	/// </summary>
	public int hintTime = 5;
	public string levelType = "room";
	public int levelTime;
	public int hintsCount;

	public CarouselScript carouselScript { get; set; }
	public CountableScript countableScript { get; set; }
	public StageClearedScript stageClearedScript { get; set; }

	GameObject[] allItemsList;
	/// <summary>
	/// Ids of the items to find; InitItems and InitItemsByRandomPosition match each item's
	/// ItemScript.id against them.
	/// </summary>
	public List<int> itemsIdList = new List<int>();
	/// <summary>
	/// Items the player must find, each given a BoxCollider2D when chosen. The carousel is built
	/// from it and GameHint picks from it. Outside color levels, an empty list at a timer tick
	/// counts as a win.
	/// </summary>
	public List<GameObject> itemsList = new List<GameObject>();	
	public readonly string ITEM_TAG = "gameItem";

	public GameObject background;

	/// <summary>
	/// Ticked once per frame by Update; the level and hint timers are added here and removed when
	/// the level ends.
	/// </summary>
	IList<Updateable> UpdateableList = new List<Updateable>();
	private Timer levelTimer;
	public Timer hintTimer;

	public GameObject carouselPrefab;
	public GameObject countablePrefab;
	public GameObject stageClearedPrefab;

	public Camera uiCamera;

	public UIButton hintBtn;
	public UIButton closeBtn;

	public UILabel hintLabel;
	public UILabel timerLabel;

	public int itemsCount;
	/// <summary>
	/// Static, so one value is shared by every LevelScene; Start resets it to itemsCount after item
	/// selection.
	/// </summary>
	public static int coloredItemsCount; 

	/// <summary>
	/// Number of items per row in InitItemsByRandomPosition.
	/// </summary>
	public int itemsCountInGrid = 7;

	private AudioSource gameMusic;
	private AudioSource gameOver;
	private bool hintByTime = false;

	private bool isWin = false;

	/// <summary>
	/// Static, so it keeps its value across scene loads; it is used as the analytics screen name
	/// and event category.
	/// </summary>
	public static int levelIndex = 1;

	public int soundNameIndex = 1;
	public bool countable;
	public bool isColorLevel = false;
	public string itemColor = string.Empty;
	public string countableSpriteName = null;
	public GameObject countableGameObject;
	public Color countableLabelColor;
	public Color coloredLevelSpriteColor;

	/// <summary>
	/// Reset to 0 in Start; on color levels TimerHandle declares a win once it reaches itemsCount.
	/// </summary>
	public int itemIndex
	{
		get;
		set;
	}

	public GoogleAnalyticsV3 googleAnalytics;

	private AudioSource characterSound;

	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		itemIndex = 0;
		gameMusic = gameObject.AddComponent<AudioSource>();
		characterSound = gameObject.AddComponent<AudioSource>();

		// Replaces the source just added with the one on the musicObject that MenuScene keeps
		// across scene loads, so level music plays on the same source as the menu music.
		gameMusic = GameObject.Find("musicObject").GetComponent ("AudioSource") as AudioSource;
		gameMusic.clip = Resources.Load ("Music/RoomSound") as AudioClip;
		gameMusic.loop = true;
		gameMusic.volume = 0.35f;
		gameMusic.Play ();
		
		gameOver = gameObject.AddComponent<AudioSource>();
		gameOver.Stop();

		timerLabel.text = levelTime.ToString();

		EventDelegate.Add(hintBtn.onClick, delegate() { GameHint() ; });
		EventDelegate.Add(closeBtn.onClick, delegate() { CloseLevel() ; });

		Debug.Log ("levelScene.countableLabelColor:   " + countableLabelColor);

		// A negative time is clamped to 0, and a time of 0 means no level timer is created below.
		if (levelTime < 0) {
			levelTime = 0;
		}

		// An empty itemColor selects by levelType: room picks items by id, memory only plays its
		// intro, and any other type lays items out in a grid. A non-empty itemColor picks items by
		// color.
		if (itemColor.Equals (string.Empty)) {
			if (levelType.Equals ("room")) {
				timerLabel.text = levelTime.ToString ();
				InitItems ();
				
				if (countable) {
					playCountableDescriptionSound ();
				} else {
					// Range with ints returns 0 or 1 here, so each intro clip has an even chance.
					int rand = UnityEngine.Random.Range (0, 2);
					if (rand == 0) {
						characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/stage-items") as AudioClip;
						characterSound.Play ();
					} else {
						characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/stage-items-light") as AudioClip;
						characterSound.Play ();
					}

				}
			} else if (levelType.Equals ("memory")) {
				characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/stage-memory") as AudioClip;
				characterSound.Play (); 
			} else {
				timerLabel.text = levelTime.ToString ();
				InitItemsByRandomPosition ();
			}
		} else {
			InitItemsByColor ();
		}

		// Memory levels get no timer, carousel, counter panel or hints.
		if (!levelType.Equals ("memory")) {
			if (levelTime > 0) {
				levelTimer = new Timer (1, true, true);
				levelTimer.completeTimerHandler += TimerHandle;
				AddUpdateable (levelTimer);
			}
			
			InitCarousel ();
			
			if (countable || isColorLevel) {
				InitCountablePrefab ();
				// The carousel is still built so carouselScript is set for TimerHandle, YouWin and
				// GameOver, but countable and color levels show the counter panel instead.
				carouselScript.gameObject.SetActive (false);
			}
			
			// With no hints to spend, the hint button and label are hidden and hints come from
			// hintTimer, which calls GameHint through HintTimerHandle.
			if (hintsCount <= 0) {
				hintsCount = 0;
				hintBtn.gameObject.SetActive (false);
				hintLabel.gameObject.SetActive (false);
				hintByTime = true;
				hintTimer = new Timer (hintTime, true, true);
				Debug.Log ("hint by time");
				hintTimer.completeTimerHandler += new TimerCompleteHandler (HintTimerHandle);
				AddUpdateable (hintTimer);
			} else {
				hintLabel.text = hintsCount.ToString ();
			}
		}

		// Runs after item selection has clamped itemsCount to the number of tagged items.
		coloredItemsCount = itemsCount;

		SetBackground ();

		googleAnalytics.bundleVersion = new TrackedBundleVersion().current.version;
		googleAnalytics.LogScreen("Level Screen " + levelIndex.ToString());
		// The SDK is initialised only if it is not already; OnFbInitComplete then logs the
		// activation event.
		if (!FB.IsInitialized) {
			FB.Init (OnFbInitComplete, null, null);
		}
	}
	
	private void OnFbInitComplete() {
		FB.AppEvents.LogEvent (AppEventName.ActivatedApp);
	}

	
	private void playCountableDescriptionSound () {		
		characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/stage-countable") as AudioClip;
		characterSound.Play ();
	}
	
	/// <summary>
	/// Chains four clips. Each step plays one clip and uses Invoke to start the next after that
	/// clip's length, so they play back to back. The number clip path is fixed and does not depend
	/// on itemsCount.
	/// </summary>
	private void playColorSound () {
		characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/find") as AudioClip;
		characterSound.Play ();
		Invoke ("playColorSoundNumber", characterSound.clip.length);
	}

	private void playColorSoundNumber () {
		characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/numbers/10") as AudioClip;
		characterSound.Play ();		
		Invoke ("playColorSoundColor", characterSound.clip.length);
	}

	private void playColorSoundColor () {
		// The color clip is chosen by itemColor and plays on a new AudioSource added to this
		// object, not on characterSound.
		AudioSource soundColor = gameObject.AddComponent<AudioSource>();

		soundColor.clip = Resources.Load ("Sounds/" + Constants.language + "/colors/" + itemColor) as AudioClip;
		soundColor.Play ();		
		Invoke ("playColorDescriptionEnd", soundColor.clip.length);
	}

	private void playColorDescriptionEnd () {
		characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/items") as AudioClip;
		characterSound.Play ();
	}
	
	/// <summary>
	/// Stretches the background to the full visible width and 83% of the visible height of the
	/// orthographic main camera. With orthographicSize 5 on a 1920x1080 screen, the view is 10 high
	/// and about 17.78 wide. A 20x12 sprite then gets scale x of about 0.89 and scale y of 10 / 12
	/// * 0.83, about 0.69.
	/// </summary>
	public void SetBackground()
	{
		float width = background.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float height = background.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float worldScreenHeight = Camera.main.orthographicSize * 2f;
		float worldScreenWidth = worldScreenHeight * Screen.width / Screen.height;
		background.transform.localScale = new Vector2(worldScreenWidth / width, worldScreenHeight / height * 0.83f);
	}

	/// <summary>
	/// Switches the persistent music source back to the menu track at full volume before the level
	/// pack scene loads.
	/// </summary>
	public void CloseLevel()
	{
		gameMusic.clip = Resources.Load ("Music/HappyKids") as AudioClip;
		gameMusic.loop = true;
		gameMusic.volume = 1f;
		gameMusic.Play ();

		Application.LoadLevel ("LevelPackScene");
	}

	void Update()
	{
		if (UpdateableList != null)
		{
			// Index loop over the live list: if a tick removes its own entry, the next entry
			// shifts into its slot and is skipped for this frame.
			for (int i = 0; i < UpdateableList.Count; i++)
			{
				UpdateableList[i].Update();
			}
		}

		// Escape does the same as the close button.
		if (Input.GetKeyDown (KeyCode.Escape))
		{			
			gameMusic.clip = Resources.Load ("Music/HappyKids") as AudioClip;
			gameMusic.loop = true;
			gameMusic.volume = 1f;
			gameMusic.Play ();

			Application.LoadLevel ("LevelPackScene");
		}		
	}

	public void AddUpdateable(Updateable updateable)
	{
		UpdateableList.Add(updateable);
	}

	public void RemoveUpdateable(Updateable updateable)
	{
		UpdateableList.Remove(updateable);
	}

	public void HintTimerHandle()
	{
		GameHint();
	}

	/// <summary>
	/// Runs each time levelTimer completes. It decrements levelTime first, then checks for a win,
	/// then for time-out. Starting from 3, the calls give 2, 1, 0 and then -1, which is clamped to
	/// 0 and ends the level. So a level ends on the call after the label shows 0.
	/// </summary>
	void TimerHandle()
	{
		levelTime--;
		// Outside color levels a win is an empty itemsList; on color levels it is itemIndex
		// reaching itemsCount.
		if (itemColor.Equals (string.Empty)) {
			if (itemsList.Count == 0) {
				RemoveUpdateable (levelTimer);
				RemoveUpdateable (hintTimer);
				YouWin ();
			}
		} else {
			if (itemIndex >= itemsCount) {
				RemoveUpdateable (levelTimer);
				RemoveUpdateable (hintTimer);
				YouWin ();
			}
		}
		
		// On time-out the loss sound and music play only if items remain. isWin keeps its value,
		// so a level already won still shows the cleared panel as won.
		if (levelTime < 0)
		{
			levelTime = 0;
			RemoveUpdateable (levelTimer);
			RemoveUpdateable (hintTimer);
			if (itemsList.Count > 0) {
				GameOver ();
				isWin = false;
			}
			
			carouselScript.gameObject.SetActive (false);
			ShowStageCleared (isWin);
		} 

		// After a win the timer label stays blank.
		timerLabel.text = isWin ? string.Empty : levelTime.ToString (); 
	}

	public void YouWin()
	{
		// Range(1, 5) with ints picks one of win1 to win4.
		characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/win" + UnityEngine.Random.Range(1, 5)) as AudioClip;
		characterSound.Play ();

		// The event label is the timer label's text at the moment of the win, before it is blanked
		// below.
		googleAnalytics.LogEvent(new EventHitBuilder()
		                         .SetEventCategory(levelIndex.ToString())
		                         .SetEventAction("Win")
		                         .SetEventLabel(timerLabel.text)
		                         .SetEventValue(1));

		gameMusic.Stop();

		if (timerLabel != null) {
			timerLabel.text = string.Empty;
		}

		gameOver.clip = Resources.Load ("Music/Winner") as AudioClip;
		gameOver.Play ();
		isWin = true;

		if (carouselScript != null) {
			carouselScript.gameObject.SetActive (false);
		}
		
		ShowStageCleared (isWin);
	}

	public void GameOver()
	{
		characterSound.clip = Resources.Load ("Sounds/" + Constants.language + "/lose" + UnityEngine.Random.Range(1, 5)) as AudioClip;
		characterSound.Play ();

		// The event label is the number of entries still in the carousel; the lose clip is picked
		// from lose1 to lose4 the same way as in YouWin.
		googleAnalytics.LogEvent(new EventHitBuilder()
		                         .SetEventCategory(levelIndex.ToString())
		                         .SetEventAction("Lose")
		                         .SetEventLabel(carouselScript.carouselItems.Count.ToString())
		                         .SetEventValue(1));

		gameMusic.Stop();
		timerLabel.text = string.Empty;

		gameOver.clip = Resources.Load ("Music/GameOver") as AudioClip;
		gameOver.Play ();
	}

	/// <summary>
	/// Collects the items to find for room levels. It clamps itemsCount to the number of tagged
	/// items and shuffles them with 5 * n random swaps. It then walks the shuffled array, adds each
	/// item whose id is in itemsIdList, and returns once itemsCount items are taken.
	/// </summary>
	public void InitItems()
	{
		allItemsList = GameObject.FindGameObjectsWithTag (ITEM_TAG);
		
		if (itemsCount > allItemsList.Length) {
			itemsCount = allItemsList.Length;
		}

		int index1 = 0;
		int index2 = 0;

		for (int i = 0; i < 5 * allItemsList.Length; i++)
		{
			// The int Range upper bound is exclusive, so every array element can be picked by a
			// swap.
			index1 = UnityEngine.Random.Range(0, allItemsList.Length);
			index2 = UnityEngine.Random.Range(0, allItemsList.Length);
			GameObject swapObj = allItemsList[index1];
			allItemsList[index1] = allItemsList[index2];
			allItemsList[index2] = swapObj;
		}
		ItemScript script = null;

		for (int i = 0; i < allItemsList.Length; i++)
		{
			script = allItemsList[i].GetComponent ("ItemScript") as ItemScript;
			for (int j = 0; j < itemsIdList.Count; j++)
			{
				if (script.id == itemsIdList [j])
				{
					itemsList.Add(allItemsList [i]);
					itemsList[itemsList.Count - 1].AddComponent("BoxCollider2D");
					
					// With itemsCount 0 or less this never matches, so every item with a listed id
					// is taken. After an early return, the remaining items are not checked for
					// hiding.
					if (itemsList.Count == this.itemsCount) {
						return;
					}
					// Ends the id scan at the first match, so duplicate ids in itemsIdList add an
					// item only once.
					break;		
				} else {
					// Hiding only happens on an id mismatch. An item with hide set whose id is not
					// listed at all is deactivated.
					if (script.hide && !itemsIdList.Contains (script.id)) {
						allItemsList[i].SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Color-level variant: every tagged item whose ItemScript.color equals itemColor is taken,
	/// with no limit from itemsCount. Non-matching items with hide set are deactivated.
	/// </summary>
	public void InitItemsByColor()
	{
		playColorSound ();
		allItemsList = GameObject.FindGameObjectsWithTag (ITEM_TAG);
		
		if (itemsCount > allItemsList.Length) {
			itemsCount = allItemsList.Length;
		}

		int index1 = 0;
		int index2 = 0;

		for (int i = 0; i < 5 * allItemsList.Length; i++)
		{
			index1 = UnityEngine.Random.Range(0, allItemsList.Length);
			index2 = UnityEngine.Random.Range(0, allItemsList.Length);
			GameObject swapObj = allItemsList[index1];
			allItemsList[index1] = allItemsList[index2];
			allItemsList[index2] = swapObj;
		}
		ItemScript script = null;

		for (int i = 0; i < allItemsList.Length; i++)
		{
			script = allItemsList[i].GetComponent ("ItemScript") as ItemScript;
			// The loop over itemsIdList repeats the same color test each time, so an empty
			// itemsIdList selects and hides nothing.
			for (int j = 0; j < itemsIdList.Count; j++)
			{
				if (script.color.Equals (itemColor))
				{
					itemsList.Add(allItemsList [i]);
					itemsList[itemsList.Count - 1].AddComponent("BoxCollider2D");
					break;		
				} else {
					if (script.hide) {
						allItemsList[i].SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Lays all tagged items, found or not, in a grid of itemsCountInGrid per row starting at (-5,
	/// 4). It picks up to itemsCount items with listed ids and gives each item a random tilt.
	/// </summary>
	public void InitItemsByRandomPosition()
	{
		allItemsList = GameObject.FindGameObjectsWithTag (ITEM_TAG);
		
		if (itemsCount > allItemsList.Length) {
			itemsCount = allItemsList.Length;
		}
		
		int index1 = 0;
		int index2 = 0;

		for (int i = 0; i < 5 * allItemsList.Length; i++)
		{
			index1 = UnityEngine.Random.Range(0, allItemsList.Length);
			index2 = UnityEngine.Random.Range(0, allItemsList.Length);
			GameObject swapObj = allItemsList[index1];
			allItemsList[index1] = allItemsList[index2];
			allItemsList[index2] = swapObj;
		}

		float xOffset = UnityEngine.Random.Range (6, 8) / 10f;
		float yOffset = UnityEngine.Random.Range (6, 8) / 10f;
		float ySpawnPoint = 4f;
		float xSpawnPoint = -5f;

		Vector2 originPoint = new Vector2 (xSpawnPoint, ySpawnPoint);
		Vector2 prefabVector = new Vector2(originPoint.x, originPoint.y);
	
		ItemScript script = null;
		for (int i = 0; i < allItemsList.Length; i++)
		{
			script = allItemsList[i].GetComponent ("ItemScript") as ItemScript;
			for (int j = 0; j < itemsIdList.Count; j++)
			{
				// Selection stops once itemsCount items are in the list, but placement continues
				// for every item.
				if (script.id == itemsIdList [j] && itemsList.Count < itemsCount)
				{
					itemsList.Add(allItemsList [i]);
					itemsList[itemsList.Count - 1].AddComponent("BoxCollider2D");
					break;		
				}
			}

			if (i != 0)
			{
				// Starts a new row every itemsCountInGrid items. The row drop uses the height of
				// the item above, itemsCountInGrid back, together with the current item.
				if (i % this.itemsCountInGrid == 0)
				{
					originPoint = new Vector2(xSpawnPoint, ySpawnPoint);
					prefabVector.Set(originPoint.x, prefabVector.y - (allItemsList[i - this.itemsCountInGrid].renderer.bounds.size.y/ 2 + allItemsList[i].renderer.bounds.size.y/2 + UnityEngine.Random.Range(5, 6) / 10f));
				}
				else 
				{
					// Steps right by half the previous width, half this width and a 0.5 gap, since
					// int Range(5, 6) returns 5. After an item 1 wide at x -5, an item 2 wide
					// lands at -5 + 0.5 + 1 + 0.5 = -3.
					prefabVector.Set(prefabVector.x + allItemsList[i - 1].renderer.bounds.size.x/ 2 + allItemsList[i].renderer.bounds.size.x/2 + UnityEngine.Random.Range(5, 6) / 10f, prefabVector.y);
				}
			}
			allItemsList[i].transform.position = prefabVector;
			// Int Range(0, 50) tilts each item by 0 to 49 degrees around z.
			allItemsList[i].transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 50)));
		}
	}

	public void InitCarousel ()
	{
		GameObject clone = NGUITools.AddChild(uiCamera.gameObject, carouselPrefab);
		carouselScript = clone.GetComponent("CarouselScript") as CarouselScript;
		carouselScript.InitCarousel (itemsList);
	}
	
	/// <summary>
	/// The label setters are called right after the panel is created, before its Start has run.
	/// </summary>
	public void InitCountablePrefab ()
	{
		GameObject countableClone = NGUITools.AddChild(uiCamera.gameObject, countablePrefab);
		countableScript = countableClone.GetComponent("CountableScript") as CountableScript;
		// Passes the items still to find, so the label starts at itemsCount minus those.
		countableScript.SetCountableLabel (itemsList.Count);
		
		if (isColorLevel) {
			// Passing itemsCount makes the color label start at 0.
			countableScript.SetColorCountableLabel(itemsCount);
		}
	}
	
	public void HideCountablePrefab ()
	{
		countableScript.gameObject.SetActive (false);
	}

	/// <summary>
	/// Creates a new panel under the UI camera on each call, and hides the counter panel on
	/// countable and color levels.
	/// </summary>
	public void ShowStageCleared (bool isWin)
	{
		GameObject stageClearedClone = NGUITools.AddChild(uiCamera.gameObject, stageClearedPrefab);
		stageClearedScript = stageClearedClone.GetComponent("StageClearedScript") as StageClearedScript;

		stageClearedScript.Init (isWin);

		if (countable || isColorLevel) {
			HideCountablePrefab ();
		}
	}

	/// <summary>
	/// While hintsCount is above 0, each call spends one hint to run HintTween on a random item.
	/// When hints come from the timer, the count stays 0 and each call does the same at no cost.
	/// Nothing happens once itemsList is empty.
	/// </summary>
	public void GameHint()
	{
		if (hintsCount > 0 && itemsList.Count > 0)
		{
			hintsCount--;
			// Range(0, Count) with ints can pick any item, and with one item it returns 0.
			int randomIndex = UnityEngine.Random.Range(0, itemsList.Count);
			(itemsList[randomIndex].GetComponent("ItemScript") as ItemScript).HintTween();		
			hintLabel.text = hintsCount.ToString();
		} else {
			if (hintByTime) {
				if (itemsList.Count > 0) {
					int randomIndex = UnityEngine.Random.Range(0, itemsList.Count);
					(itemsList[randomIndex].GetComponent("ItemScript") as ItemScript).HintTween();	
				}
			}
		}		
	}
}
