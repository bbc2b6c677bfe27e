/*
 * Shows one carousel entry for a scene item. InitCarouselItem copies the item's sprite into
 * imageGameObj, scales it so its longer side spans a fixed world-space box, and picks a frame
 * sprite by index parity. TweenFadeTo starts an iTween fade on the whole entry and records the
 * target and duration, which Update then uses to lower the background alpha separately.
 */
using UnityEngine;

public class CarouselItem : MonoBehaviour
{
	public UISprite background;
	public GameObject imageGameObj;
	public UISprite image;

	private float fadeTime = 0;
	private float fadeTo = 0;
	
	/// <summary>
	/// Set by InitCarouselItem; CarouselScript reads its ItemScript id to find this entry.
	/// </summary>
	public GameObject itemGameObject { get; set; }

	void Start()
	{
	}

	public void InitCarouselItem(GameObject obj, int index)
	{
		itemGameObject = obj;
		SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
		imageGameObj.GetComponent<SpriteRenderer>().sprite = spriteRenderer.sprite;
		
		Vector3 originalScale = spriteRenderer.transform.localScale;
		Vector3 origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
		Vector3 spriteSize = Camera.main.ScreenToWorldPoint(imageGameObj.GetComponent<SpriteRenderer>().sprite.rect.size);
		Vector3 box = Camera.main.ScreenToWorldPoint(new Vector3(7000, 7000)); 
		// Subtracting the world point of the screen origin turns both points into world-space
		// extents, so the scale does not depend on where the camera sits.
		spriteSize = new Vector3 (spriteSize.x - origin.x, spriteSize.y - origin.y);
		box = new Vector3 (box.x - origin.x, box.y - origin.y);
		var scaleItem = Mathf.Max(spriteSize.x, spriteSize.y); 
		imageGameObj.transform.localScale = new Vector3(box.x / (scaleItem * originalScale.x* imageGameObj.transform.localScale.x)
		                                                , box.y / (scaleItem * originalScale.y * imageGameObj.transform.localScale.y));
		// Even indexes get item_frame and odd ones item_frame_bg, so entries 0, 1 and 2 alternate.
		if (index % 2 == 0) {
			background.spriteName = "item_frame";
		} else {
			background.spriteName = "item_frame_bg";
		}

	}

	private void ItemFadeToTweenOncomplete()
	{
	}
			
	public void TweenFadeTo (float fadeTo, float fadeTime)
	{
		this.fadeTo = fadeTo;
		this.fadeTime = fadeTime;
		iTween.FadeTo(gameObject, iTween.Hash("alpha", fadeTo, "time", fadeTime, "oncomplete", "ItemFadeToTweenOncomplete"));
	}

	void Update ()
	{
		// Lowers the background alpha by one unit per second until it is at or below fadeTo, then
		// zeroes fadeTime to stop; going from 1 to 0 takes about a second.
		if (fadeTime > 0) {		
			if (fadeTo < background.alpha) {
				background.alpha -= Time.deltaTime;

				if (fadeTo >= background.alpha) {
					fadeTime = 0;
				}
			} else if (fadeTo > background.alpha) {
			}
		}
	}
}
