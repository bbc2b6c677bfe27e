/*
 * Sets up and runs a memory match board. InitItems gathers the objects tagged MemoryGame, shuffles
 * them, clones the first itemsCount of them twice each with a cover card, shuffles the cards,
 * destroys the templates and lays the cards out in rows. Each card calls CheckItem once its
 * opening fade ends; matching itemIds finish and remove both cards, a mismatch closes them, and
 * winCounter reaching itemsCount calls Win.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryGame : MonoBehaviour {

    public static readonly string MEMORY_GAME = "MemoryGame";
    private readonly string CARD = "card";

    private GameObject[] gameItems;
    private GameObject[] allGameItems;
    public int openedItemsCnt;
    public int itemsCount = 5;
    public int winCounter;
    public int itemsCountInGrid;
    public float length = 1.5f;
    private AudioSource gameMusic;

    private List<GameObject> cardItems = new List<GameObject>();
	
	private void Start() {
        InitItems();
    }
	
    public void InitItems()
    {
        allGameItems = GameObject.FindGameObjectsWithTag(MEMORY_GAME);

        //RANDOMIZE ALL GAME ITEMS
        int randomIndex1 = 0;
        int randomIndex2 = 0;
        GameObject temp;
        // Shuffles by 5 × n random swaps, e.g. 40 swaps for 8 objects, so a different subset can
        // land in the first itemsCount slots each run.
        for (int i = 0; i < 5 * allGameItems.Length; i++)
        {
            randomIndex1 = Random.Range(0, allGameItems.Length);
            randomIndex2 = Random.Range(0, allGameItems.Length);
            temp = allGameItems[randomIndex1];
            allGameItems[randomIndex1] = allGameItems[randomIndex2];
            allGameItems[randomIndex2] = temp;
        }

        //INIT ALL GAME ITEMS
        if (itemsCount > allGameItems.Length)
        {
            itemsCount = allGameItems.Length;
        }
        gameItems = new GameObject[2 * itemsCount];
        int k = 0, j = 0;
        while (j < 2 * itemsCount)
        {
            // k wraps to zero once, so with itemsCount 3 the slots j = 0..5 take items
            // 0,1,2,0,1,2; both copies share itemId k, which is how CheckItem recognises a pair.
            if (k >= itemsCount)
            {
                k = 0;
            }
            gameItems[j] = allGameItems[k];
            GameObject go = (GameObject)Instantiate(gameItems[j]);
            go.name = gameItems[j].name;
            // Each card is cloned from the scene object named card, which is destroyed only after
            // every clone exists.
            GameObject card = (GameObject)Instantiate(GameObject.Find(CARD));
            card.name = CARD + go.name;
            // The item starts fully transparent so only its card shows until opened.
            go.renderer.material.color = new Color(1f, 1f, 1f, 0f);
            CardScript cardScript = card.GetComponent<CardScript>();
            cardScript.itemGameObject = go;
            cardScript.memoryItem = go.GetComponent<MemoryItem>();
            cardScript.itemId = k;
            cardScript.index = j;
            iTween.FadeTo(cardScript.itemGameObject, iTween.Hash("alpha", 0));
            cardItems.Add(card);
            j++;
            k++;
        }

        // RANDOMIZE PLACES FOR CARD ITEMS
        for (int i = 0; i < 5 * cardItems.Count; i++)
        {
            randomIndex1 = Random.Range(0, cardItems.Count);
            randomIndex2 = Random.Range(0, cardItems.Count);
            temp = cardItems[randomIndex1];
            cardItems[randomIndex1] = cardItems[randomIndex2];
            cardItems[randomIndex2] = temp;
        }

        Destroy(GameObject.Find(CARD));
        
        for (int i = 0; i < allGameItems.Length; i++)
        {
            Destroy(allGameItems[i]);
        }

        float x = 0, y = 0;
        if (cardItems.Count > 0)
        {
            BoxCollider2D boxCollider = cardItems[0].GetComponent<BoxCollider2D>();
            // The origin moves left by a quarter of the row width: 4 cards of width 1 with length
            // 1.5 give (4 + 4.5) / 4 = 2.125.
            x = gameObject.transform.position.x - ((itemsCountInGrid * boxCollider.bounds.size.x + (itemsCountInGrid - 1) * length) / 4f);
            // The row count uses rounding-up integer division, so 10 cards in rows of 4 make 3
            // rows.
            y = gameObject.transform.position.y + ((((cardItems.Count + itemsCountInGrid - 1) / itemsCountInGrid) * boxCollider.bounds.size.y + ((cardItems.Count + itemsCountInGrid - 1) / itemsCountInGrid - 1) * length) / 4f);
            gameObject.transform.position = new Vector2(x, y);
        }

        Vector2 itemPositionInScene = new Vector2(x, y);
        for (int i = 0; i < cardItems.Count; i++)
        {
            // Every itemsCountInGrid cards the position returns to x and drops by length;
            // otherwise it moves right by length, and the item is put at the same spot as its
            // card.
            if (i != 0)
            {
                if (i % itemsCountInGrid == 0)
                {
                    itemPositionInScene.Set(x, itemPositionInScene.y - length);
                }
                else
                {
                    itemPositionInScene.Set(itemPositionInScene.x + length, itemPositionInScene.y);
                }
            }

            cardItems[i].transform.position = itemPositionInScene;
            ((CardScript) cardItems[i].GetComponent("CardScript")).itemGameObject.transform.position = itemPositionInScene;
         }
    }

    public void CheckItem(GameObject itemGameObject)
    {
        openedItemsCnt++;
        CardScript card = (CardScript) itemGameObject.GetComponent("CardScript");
        // Only the first card of a turn plays its name here; the second plays only when it is
        // closed again after a mismatch.
        if (openedItemsCnt == 1)
        {
            card.memoryItem.Play();
        }
        CardScript c = null;
        for (int i = 0; i < cardItems.Count; i++)
        {
            c = (CardScript) cardItems[i].GetComponent("CardScript");
            if (!c.gameObject.Equals(itemGameObject)) {
                if (c.itemState == CardScript.State.STATE_OPENED
                    && c.itemId.Equals(card.itemId))
                {
                    c.itemState = CardScript.State.STATE_FINISH;
                    card.itemState = CardScript.State.STATE_FINISH;

                    c.memoryItem.Completed();
                    card.memoryItem.Completed();
                    //Destroy cards
                    Destroy(cardItems[i]);
                    Destroy(itemGameObject);

                    cardItems.Remove(cardItems[i]);
                    cardItems.Remove(itemGameObject);

                    winCounter++;

                    // itemsCount is the number of pairs, since each itemId has two cards.
                    if (winCounter == itemsCount)
                    {
                        Win();
                    }

                    // The turn resets and the scan stops right after the two cards leave the list.
                    openedItemsCnt = 0;
                    break;
                }
                else if (c.itemState == CardScript.State.STATE_OPENED)
                {
                    c.CloseItem();

                    // A second open with no match closes both cards and starts a new turn.
                    if (openedItemsCnt >= 2)
                    {
                        openedItemsCnt = 0;
                        card.memoryItem.Play();
                        card.CloseItem();
                    }
                }
            }
        }
    }

    public void Win ()
    {
        // Requires a LevelScene component on the main camera.
        Camera.main.GetComponent<LevelScene>().YouWin();
    }
}
