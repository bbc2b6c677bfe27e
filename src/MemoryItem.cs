/*
 * Gives an item its name sound and its completion animation: Completed grows the object,
 * OnShowComplete shrinks it back and DestroyObject removes it, each step chained by iTween's
 * onComplete message.
 */
using UnityEngine;

public class MemoryItem : MonoBehaviour {

    private MemoryGame memoryGame;
    private AudioSource itemNameSound;
    private Vector3 defaultScale;
    private Vector3 maxScale;

    // Use this for initialization
    void Start ()
    {
        memoryGame = GameObject.Find(MemoryGame.MEMORY_GAME).GetComponent<MemoryGame>();
        itemNameSound = gameObject.AddComponent<AudioSource>();
        defaultScale = gameObject.transform.localScale;
        // Twenty percent larger than the starting scale, e.g. 1 becomes 1.2.
        maxScale = defaultScale + defaultScale * 2f / 10f;
    }

    public void Play() {
        // The clip is looked up by the object's name, which the board copies from the template
        // item.
        itemNameSound.clip = Resources.Load("Sounds/" + Constants.language + "/names/" + gameObject.name) as AudioClip;
        itemNameSound.Play();
    }

    public void Completed() {
        iTween.ScaleTo(gameObject, iTween.Hash("x", maxScale.x, "y", maxScale.y, "time", 0.3f, "onComplete", "OnShowComplete"));
    }

    void OnShowComplete ()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", defaultScale.x, "y", defaultScale.y, "time", 0.3f, "onComplete", "DestroyObject"));
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
