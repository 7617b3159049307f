/*
 * Shrinks a green bar in step with a timed bomb's remaining time and hides the bar when that bomb
 * explodes. Start records the bomb's starting time and the bar's full width. Each Update sets the
 * width to full width times time left divided by starting time.
 */
using UnityEngine;

public class TimedProgress : MonoBehaviour
{

    public BombTimed bomb;
    float maxTime;
    float time;
    public UISprite green;
    float wMax;
    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBombExplode");
        maxTime = bomb.time;
        wMax = green.transform.localScale.x;

    }
    void OnBombExplode(NotificationCenter.Notification n)
    {
        Bomb b = n.data["bomb"] as Bomb;
        // Notifications about other bombs are ignored.
        if (b == bomb)
        {
            this.gameObject.SetActiveRecursively(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        float x = (bomb.time / maxTime) * wMax;
        Vector3 scale = green.transform.localScale;
        // When both times are zero the ratio is NaN, and the width is set to zero instead.
        if (double.IsNaN(x))
        {
            x = 0;
        }
        scale.x = x;
        green.transform.localScale = scale;
    }
}
