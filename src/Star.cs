/*
 * Reveals a star icon the first time the game score reaches this star's threshold, playing a sound
 * and scaling it up from zero. Start picks the threshold from the game manager by starIndex: 2 and
 * 3 use the star2 and star3 limits, and any other index uses limit.
 */
using UnityEngine;

public class Star : MonoBehaviour
{

    public UISprite sprite;
    bool isShowing = false;
    public float starLimit;
    public GameManager gameManager;
    public int starIndex;
    public AudioClip blingSound;

    // Use this for initialization
    void Start()
    {
        sprite.enabled = false;
        isShowing = false;
        float sl = gameManager.limit;
        if (starIndex == 2)
        {
            sl = gameManager.star2limit;
        }
        if (starIndex == 3)
        {
            sl = gameManager.star3limit;
        }
        starLimit = sl;
    }

    // Update is called once per frame
    void Update()
    {
        // isShowing makes the reveal happen only once.
        if (!isShowing)
        {
            if (gameManager.score >= starLimit)
            {
                NGUITools.PlaySound(blingSound);
                isShowing = true;
                sprite.enabled = true;
                iTween.ScaleFrom(this.gameObject, new Vector3(0, 0, 0), 1);
            }
        }
    }
}
