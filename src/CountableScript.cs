/*
 * Drives the counter panel shown on countable and color levels. Start reads the LevelScene on the
 * main camera, applies its sprite name, swaps to the color sprite and label on color levels, and
 * sets the title. The label setters fetch LevelScene themselves because LevelScene calls them
 * right after creating the panel, before Start has run.
 */
using UnityEngine;

public class CountableScript : MonoBehaviour
{
	public UILabel countableLabel;
	public UILabel colorLabel;
	public UISprite countableSprite;
	public UISprite colorSprite;

	public UILabel gameTitle;

	LevelScene levelScene;

	void Start ()
	{
		levelScene = Camera.main.GetComponent ("LevelScene") as LevelScene;

		// With an empty name the prefab's own sprite is kept.
		if (levelScene.countableSpriteName.Length > 0) {
			countableSprite.spriteName = levelScene.countableSpriteName;
		}

		InitColoredLevel ();
		countableSprite.MakePixelPerfect();
	}

	public void InitColoredLevel() 
	{
		if (levelScene != null) {
			if (levelScene.isColorLevel) {
				
				colorSprite.gameObject.SetActive (true);
				colorLabel.gameObject.SetActive (true);
				countableSprite.gameObject.SetActive (false);
				countableLabel.gameObject.SetActive (false);
				
				colorSprite.spriteName = levelScene.countableSpriteName;
			}
		}

		SetGameTitle ();
	}

	public void SetGameTitle()
	{
		// A color level takes the color text even when countable is also set; with neither flag
		// set, the title is left as it was.
		if (levelScene != null) {
			if (levelScene.isColorLevel) {
				gameTitle.text = Constants.COLOR_DESC;
			} else if (levelScene.countable){
				gameTitle.text = Constants.COUNT_DESC;
			} 		
		}
	}

	/// <summary>
	/// Displays levelScene.itemsCount minus the items still to find, so the label shows the number
	/// already collected.
	/// </summary>
	public void SetCountableLabel(int itemsLeft)
	{
		levelScene = Camera.main.GetComponent ("LevelScene") as LevelScene;
		countableLabel.text = (levelScene.itemsCount - itemsLeft).ToString ();
	}

	/// <summary>
	/// LevelScene passes itemsCount here at setup, so the color label starts at 0; with itemsCount
	/// 10 and 4 passed, it shows 6.
	/// </summary>
	public void SetColorCountableLabel(int coloredItemsCount)
	{
		levelScene = Camera.main.GetComponent ("LevelScene") as LevelScene;
		colorLabel.text = (levelScene.itemsCount - coloredItemsCount).ToString ();
	}
}
