using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiceRool : MonoBehaviour
{
    /// <summary>
    /// dice 
    /// </summary>
    public GameObject diceAniamtor;
    public Sprite[] diceSprites;

    public GameObject coin;

    public Transform[] boardPositions;

    private int currentCoinPosition;
    public Transform pos;

    public Transform[] transformPos;

    public Board boardObj;

    public int prevPos;

    //current dice value. 
    private int random = 1;
    void Awake()
    {

    }

    void Start()
    {
    }

    void OnMouseDown()
    {
        // A walk still running has not brought prevPos up to the new position; a tap then is
        // ignored, since the walk reads both prevPos and random.
        if (prevPos != currentCoinPosition)
        {
            return;
        }
        prevPos = currentCoinPosition;   

        // The upper bound of the int Range is exclusive, so the roll is 1..6. It indexes the
        // sprites as random - 1.
        random = UnityEngine.Random.Range(1, 7);
        Debug.Log("Random :" + random);
        this.gameObject.GetComponent<SpriteRenderer>().sprite = diceSprites[random - 1];
        currentCoinPosition += random;

        Debug.Log("CurrePos :" + currentCoinPosition);
        // A roll that would overshoot the last red square is undone and the coin stays where it
        // was.
        if (currentCoinPosition <= this.boardObj.redCoinPos.Length)
        {
            StartCoroutine(AnimatePositions());
        }
        else
        {
            currentCoinPosition = prevPos;
        }

    }

    IEnumerator AnimatePositions()
    {
        for (int i = 0; i < random; i++)
        {
            // Shows one square every 0.3 seconds, starting from the square before the roll. The
            // final square is shown one step behind the new position.
            Transform p = this.boardObj.GetRedCoinTransform(prevPos);
            this.coin.transform.position = p.position;
            yield return new WaitForSeconds(0.3f);
            prevPos++;
        }
    }
}
