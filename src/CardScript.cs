/*
 * A card that hides one item: clicking a closed card fades the card out and its item in, and once
 * the card's fade ends it asks the shared MemoryGame to compare it with other opened cards, which
 * may close it again or mark it finished.
 */
using UnityEngine;

public class CardScript : MonoBehaviour {

    public enum State {
        STATE_CLOSED,
        STATE_OPENED,
        STATE_FINISH
    };

    public GameObject itemGameObject { get; set; }
    public MemoryItem memoryItem { get; set; }
    public int index { get; set; }

    private MemoryGame memoryGame;
    public int itemId;
    public State itemState;
    private float fadeToTweenTime = 0.2f;

    // Use this for initialization
    void Start () {
        memoryGame = GameObject.Find(MemoryGame.MEMORY_GAME).GetComponent<MemoryGame>();
        itemState = State.STATE_CLOSED;
	}

    void OnMouseDown ()
    {
        if (itemState == State.STATE_CLOSED)
        {
            OpenItem();
        }
    }

    public void OpenItem()
    {
        if (itemState == State.STATE_CLOSED)
        {
            itemState = State.STATE_OPENED;
            // The oncomplete callback is sent by name to this card, so the match check waits until
            // the card is fully hidden.
            iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time", fadeToTweenTime, "oncomplete", "FadeToTweenOncomplete"));
            iTween.FadeTo(itemGameObject, iTween.Hash("alpha", 1, "time", fadeToTweenTime));
        }
    }

    public void CloseItem()
    {
        // Only an opened card can close; finished or already closed cards ignore the call.
        if (itemState == State.STATE_OPENED)
        {
            Debug.Log("------CloseItem ");
            itemState = State.STATE_CLOSED;
            iTween.FadeTo(itemGameObject, iTween.Hash("alpha", 0, "time", fadeToTweenTime));
            iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", fadeToTweenTime));
        }
    }

    void FadeToTweenOncomplete()
    {
        memoryGame.CheckItem(gameObject);
    }
}
