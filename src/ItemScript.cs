/*
 * Handles one click on an item while level time remains. It updates the level's counters, labels,
 * hint timer and item lists and plays sounds. It then chains iTween animations that enlarge, move
 * and fade the item before destroying it. Each tween names its follow-up method by string in
 * "oncomplete", so renaming those methods breaks the chain. HintTween runs a separate repeating
 * pulse.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour
{
	public int id;
	public string itemName;
	public bool hide;
	private LevelScene levelScene;
	/// <summary>
	/// Number of pulses per hint run; HintTween uses it both to stop and to undo its sorting-order
	/// raises.
	/// </summary>
	private readonly int tweenHintCount = 3;
	private int tweenHintCurCount;
	private readonly float moveTweenTime = 0.7f;
	private readonly float fadeToTweenTime = 1f;
	private readonly float hintTweenTime = 0.6f;
	private readonly float scaleTweenTime = 0.4f;
	private float changeScale = 0.7f;
	private AudioSource gameMusic; 
	private AudioSource hideMusic;  
	/// <summary>
	/// Set on the first accepted click, so later clicks on the same item do nothing while it
	/// animates away.
	/// </summary>
	private bool isClicked;
	private AudioSource sound;
	public string color = string.Empty;
	
	void Start ()
	{
		levelScene = Camera.main.GetComponent("LevelScene") as LevelScene;
	}
	
	void Update ()
	{
	   
	}    
	
	void OnMouseDown()
	{
		if(levelScene.levelTime > 0 && !isClicked)
		{
			isClicked = true;
			if(levelScene.isColorLevel)
			{
				LevelScene.coloredItemsCount--;
				levelScene.countableScript.SetColorCountableLabel(LevelScene.coloredItemsCount);
			}
			
				if(levelScene.countable || !levelScene.itemColor.Equals(string.Empty))
				{
					// Passes the ids left after this item, as its id is removed below.
					// Example: 5 ids left passes 4.
					levelScene.countableScript.SetCountableLabel(levelScene.itemsIdList.Count - 1);
					sound = gameObject.AddComponent<AudioSource>();
					sound.clip = Resources.Load("Sounds/" + Constants.language + "/numbers/"  +levelScene.soundNameIndex) as AudioClip;
					sound.volume = 0.4f;
					sound.Play();
					// Advancing the index makes the next counted click play the next number clip.
					levelScene.soundNameIndex ++;
				}
				
				if(levelScene.hintTimer != null)
				{
					levelScene.RemoveUpdateable(levelScene.hintTimer);
					// Replacing the timer restarts the hint countdown after every find; the old
					// one is unregistered first so it can no longer fire.
					levelScene.hintTimer = new Util.Timer(levelScene.hintTime, true, true);
					levelScene.hintTimer.completeTimerHandler += new Util.TimerCompleteHandler(levelScene.HintTimerHandle);
					levelScene.AddUpdateable(levelScene.hintTimer);
				}

				levelScene.itemsIdList.Remove(id);
				levelScene.itemsList.Remove(gameObject);
				
				levelScene.itemIndex ++;
								
				// Draws the item above the others while it grows and leaves.
				renderer.sortingOrder = 10;
				
				hideMusic = gameObject.AddComponent<AudioSource>();
				hideMusic.clip = Resources.Load("Music/GamePoint") as AudioClip;
				hideMusic.volume = 0.4f;
				hideMusic.Play();
			
				levelScene.carouselScript.HideItemFromList(id);
				
				iTween.ScaleTo(gameObject, iTween.Hash
					("x", transform.localScale.x + 0.7f,"y", transform.localScale.y + 0.7f, 
					"time", scaleTweenTime, 
					"easetype", iTween.EaseType.easeOutSine,
					"oncomplete", "ItemScaleTweenOncomplete"));
		}
	}
	
	private void ItemScaleTweenOncomplete()
	{		
		// The grid cell height is taken as a screen y and converted to world space; the item then
		// moves to x 0, one sprite height below that point.
		Vector2 to = new Vector2(0, (levelScene.carouselScript.gridView.GetComponent("UIGrid") as UIGrid).cellHeight);
		to = Camera.main.ScreenToWorldPoint(to);
		levelScene.carouselScript.carouselItems.Remove(gameObject);
		iTween.MoveTo (gameObject, iTween.Hash("x", 0,"y", to.y - gameObject.renderer.bounds.size.y, 
			"easetype", iTween.EaseType.easeInSine,
			"time", moveTweenTime));
		
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, 
			"time", fadeToTweenTime, 
			"oncomplete", "ItemFadeToTweenOncomplete"));		
	}
	
	private void ItemFadeToTweenOncomplete()
	{	
		Destroy(gameObject);
	}
	
	public void HintTween()
	{
		tweenHintCurCount ++;
		// With a count of 3, calls one to three each add 10 to the sorting order and pulse; the
		// fourth call resets the counter and subtracts 30, restoring the starting order.
		if(tweenHintCurCount > tweenHintCount)
		{
			tweenHintCurCount = 0;
			gameObject.renderer.sortingOrder = gameObject.renderer.sortingOrder - 10 * tweenHintCount;
			return;
		}
			
		gameObject.renderer.sortingOrder = gameObject.renderer.sortingOrder + 10;
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObject.transform.localScale.x + changeScale
			,"y", gameObject.transform.localScale.y + changeScale, 
			"time", hintTweenTime, 
			"oncomplete", "ItemScaleToHintTweenOncomplete"));
	}
	
	private void ItemScaleToHintTweenOncomplete()
	{	
		// Shrinks back by the same amount and then calls HintTween again, which closes the loop.
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObject.transform.localScale.x - changeScale
			,"y", gameObject.transform.localScale.y - changeScale, 
			"time", hintTweenTime, 
			"oncomplete", "HintTween"));
	}
}
