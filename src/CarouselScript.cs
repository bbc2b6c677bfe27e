/*
 * Builds the carousel of items to find. InitCarousel adds one CarouselItem prefab under gridView
 * per scene item and passes it the item and its index, then finds the LevelScene on the main
 * camera and sets the title. HideItemFromList matches an entry by the ItemScript id of its scene
 * item, drops it from carouselItems and fades it out.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarouselScript : MonoBehaviour
{
	public IList<GameObject> carouselItems = new List<GameObject>();
	public GameObject carouselItemPrefab;

	public GameObject gridView;

	private CarouselItem carouselItem;
	private float itemWidth = 1000;

	public GameObject tutorialObjects;
	public GameObject[] tutorialItems;

	public UILabel gameTitle;

	private LevelScene levelScene;

	void Start()
	{
		Vector2 screen = Camera.main.ScreenToWorldPoint (new Vector2 (Screen.width / 3, Screen.height / 3)) - Camera.main.ScreenToWorldPoint (Vector2.zero);
		itemWidth = screen.x;
	}

	void Update()
	{
	}

	public void SetGameTitle()
	{
		if (levelScene != null) {
			gameTitle.text = Constants.HIDDEN_DESC;
		} 
	}

	public void InitCarousel(List<GameObject> itemsList)
	{
		for (int i = 0; i < itemsList.Count; i++)
		{
			carouselItems.Add(NGUITools.AddChild(gridView, carouselItemPrefab));
			// carouselItems[i] lines up with the new child only because carouselItems starts
			// empty; LevelScene calls this once on a fresh clone.
			carouselItem = carouselItems[i].GetComponent<CarouselItem>();
			carouselItem.InitCarouselItem (itemsList[i], i);
		}

		levelScene = Camera.main.GetComponent ("LevelScene") as LevelScene;
		SetGameTitle ();
	}

	public void HideItemFromList (int id)
	{
		CarouselItem tempCarouselItemScript = null;
		for (int i = 0; i < carouselItems.Count; i++)
		{
			tempCarouselItemScript = carouselItems[i].GetComponent("CarouselItem") as CarouselItem;
			if ((tempCarouselItemScript.itemGameObject.GetComponent("ItemScript") as ItemScript).id == id)
			{
				// Only the first match is handled. The entry's GameObject is not destroyed here;
				// it stays under the grid while it fades to alpha 0 over one second.
				carouselItems.Remove(tempCarouselItemScript.gameObject);
				tempCarouselItemScript.TweenFadeTo(0, 1);
				break;
			}
		}
	}
}
