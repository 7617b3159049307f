/*
 * Shows a text label after an optional delay and hides it after an optional duration. Show
 * activates the object but leaves it marked not yet visible. Update counts showDelay down and,
 * once it drops below zero, activates the whole hierarchy. If a duration was given, Update also
 * counts that down and calls Hide.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{

    public UILabel label;
    bool isTimed = false;
    float showDelay = 0;
    float showDuration = 4;
    bool isVisible = false;
    float scale = 0.04f;
        

    public void SetText(string text)
    {
        label.text = text;
    }

    public void Show()
    {
        Show(0, 0);
    }
    public void Show(float duration)
    {
        Show(duration, 0);
    }

    /// <summary>
    /// A duration of zero or less keeps the bubble up until Hide. The duration timer runs during
    /// the delay as well, so duration 2 with delay 3 hides it before it is ever shown.
    /// </summary>
    public void Show(float duration, float delay)
    {
        gameObject.active = true;
        isTimed = false;
      
        if (duration > 0)
        {
            isTimed = true;
        }
        showDuration = duration;
        showDelay = delay;
        isVisible = false;
    }
    public void Hide()
    {
        // A negative delay stops Update's delay branch from showing the bubble again.
        showDelay = -1;
        isVisible = false;
        gameObject.SetActiveRecursively(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Activation happens only on the frame the delay drops below zero; a delay of 0 shows it
        // on the first Update.
        if (showDelay >= 0)
        {
            showDelay -= Time.deltaTime;
            if (!isVisible && showDelay < 0)
            {
                isVisible = true;
                gameObject.SetActiveRecursively(true);
            }
        }
        if (isTimed)
        {
            showDuration -= Time.deltaTime;
            if (showDuration < 0)
            {
                isTimed = false;
                Hide();
            }
        }

    }
}
