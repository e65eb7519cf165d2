/*
 * Lights the first n of five star buttons when a star is chosen and keeps n as the rating. On
 * request, it sends that rating to the backend from a coroutine that checks once per frame until
 * the callback delivers a non-null reply.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ParseX;

public class TempRate : MonoBehaviour
{
    public Button[] StarBtn;
    public Sprite ActiveStar;
    public Sprite DeactiveStar;
    private int RatingCount;
    // Start is called before the first frame update
    void Start()
    {
        DeactiveStarSet();
        RatingCount = 0;
    }

    public void StarSet(int no)
    {
        DeactiveStarSet();
        // Clearing every star first means choosing 2 after 4 leaves only stars 0 and 1 lit; no
        // must not exceed the length of StarBtn.
        for (int i = 0; i < no; i++)
        {
            StarBtn[i].image.sprite = ActiveStar;
        }

        RatingCount = no;
    }

    void DeactiveStarSet()
    {
        // StarBtn must hold at least five buttons.
        for (int i = 0; i < 5; i++)
        {
            StarBtn[i].image.sprite = DeactiveStar;
        }
    }

    public void GiveRating()
    {
        StartCoroutine(RatingLevel());
    }

    IEnumerator RatingLevel()
    {
        yield return StartCoroutine(RatingSave());
        Debug.Log("Saved");
    }

    IEnumerator RatingSave()
    {
        string ratingsave = null;
        Debug.Log("Rating==>" + RatingCount);
        Backend.RateLevel("sYMl1c8AeX", RatingCount, (string data) =>
        {
            ratingsave = data;
        });

        // Yields one frame per pass until the callback stores the reply.
        while (ratingsave == null)
        {
            Debug.Log("Saving");
            yield return null;
        }
    }
}
