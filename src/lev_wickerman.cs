/*
 * Runs the first tutorial. Bubbles and hint arrows are hidden at start, and NotificationCenter
 * events then lead the player through selecting the two-use tool and planting and detonating two
 * bombs. After the second explosion the level hides all bubbles and waits 0.7 seconds in Update.
 * It then compares gameManager.score with 100 and with gameManager.limit to show the perfect, ok
 * or fail bubble along with the matching menu arrows. Arrows appear and disappear through iTween
 * scaling over 0.75 seconds.
 */
using System;
using UnityEngine;
using System.Collections;


/**
 * Tutorial Level 1: The Wicker Man script
 */
public class lev_wickerman : MonoBehaviour {

    // Level manager for playing music, etc
    public GameManager gameManager;

    // Speech bubbles in the level
    public SpeechBubble welcome;
    public SpeechBubble selectTool;
    public SpeechBubble place1BombHere;
    public SpeechBubble place2BombHere;
    public SpeechBubble finishFail;
    public SpeechBubble finishPerfect;
    public SpeechBubble finishOk;

    // Array of all above speech bubbles
    private SpeechBubble[] all;

    // Arrows on the level
    public GameObject nextArrow;
    public GameObject replayArrow;
    public GameObject levelmenuArrow;
    public GameObject selectToolArrow;
    public GameObject bombhereArrow1;
    public GameObject bombhereArrow2;

    // demol% label
    public GameObject demolPercent;

    /// <summary>
    /// Counts OnBombExplode events: the values 1 and 2 trigger the step changes, and any later
    /// value changes nothing.
    /// </summary>
    int bombsExploded = 0;
    bool isFinished = false;
    float timer = 0.0f;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnToolSelect");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBombExplode");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBombPlanted");

        // All speech bubbles in the level
        all = new SpeechBubble[] {
            welcome, selectTool, 
            place1BombHere, place2BombHere,
            finishFail, finishPerfect, finishOk
        };
        // Hide bubbles as they shouldn't show in the beginning
        for (int i = 0; i < all.Length; i++) { all[i].gameObject.SetActiveRecursively(false); }

        // demolPercent is optional here and in ShowFinishBubble, but the arrows deactivated below
        // must be assigned.
        if (demolPercent != null) demolPercent.SetActiveRecursively(false);

        nextArrow.SetActiveRecursively(false);
        replayArrow.SetActiveRecursively(false);
        levelmenuArrow.SetActiveRecursively(false);
        // selectToolArrow is left out because ShowArrow activates it right after.
        bombhereArrow1.SetActiveRecursively(false);
        
        // The tool select arrow must be shown in the beginning hinting player
        // to do something
        ShowArrow(selectToolArrow);
        

        // In the beginning, the welcome message and select tool messages
        // appear and the hint arrow points towards the lower left side of the 
        // level where bombs are stored
        welcome.Show(4f, 2f);
        selectTool.Show(0, 4f);

        bombsExploded = 0;
    }

    void OnBombPlanted(NotificationCenter.Notification n)
    {
        HideArrow(bombhereArrow1);

    }

    /**
   * Shows the given arrow
   */
    public void ShowArrow(GameObject a)
    {
        ShowArrow(a, true);
    }

    /**
     * Shows the given arrow.
     * 
     * If move is true, applies sinusoidal up/down movement
    */
    public void ShowArrow(GameObject a, bool move) {
        // This overload ignores unassigned objects, while HideArrow has no such check.
        if (a == null) return;
        a.SetActiveRecursively(true);

        SinPosition sp = a.GetComponent<SinPosition>();
        if (sp != null) sp.enabled = move;

        iTween.ScaleTo(a, new Vector3(1.0f, 1.0f, 1.0f), 0.75f);
    }

    /**
     * Hides given arrow
     */
    public void HideArrow(GameObject a) {
        // The arrow stays active at zero scale, and ShowArrow later restores it to scale 1.
        iTween.ScaleTo(a, new Vector3(0, 0, 0), 0.75f);
    }

    /**
     * Hides all speech bubbles
     */
    public void HideAllBubbles() {
        for (int i = 0; i < all.Length; i++) { all[i].Hide(); }
    }

    public void ActivateAllBubbles() {
        for (int i = 0; i < all.Length; i++)
        {
            all[i].gameObject.SetActiveRecursively(true);
        }
    }


    /**
     * Hide all 'Select a tool' tutorial arrows when any tool is selected
     */
    void OnToolSelect(NotificationCenter.Notification n)
    {
        HideArrow(selectToolArrow);
        welcome.Hide();
        selectTool.Hide();

        // The selected tool's ToolInfo arrives in the notification data under the key "ToolInfo".
        Hashtable data = n.data;
        ToolInfo info = data["ToolInfo"] as ToolInfo;
        
        // first tool, the detonator type has only 2 uses
        if (info.count == 2) {
            place1BombHere.Show(0);
            ShowArrow(bombhereArrow1);
        }
    }

    void OnBombExplode(NotificationCenter.Notification n)
    {
        bombsExploded++;

        // Example: the first explosion swaps to the second-bomb bubble, the second one finishes
        // the level, and a third matches neither test.
        if (bombsExploded == 1)
        {
            place1BombHere.Hide();
            place2BombHere.Show(0, 2f);
        }

        if (bombsExploded == 2)
        {
            place2BombHere.Hide();
            Finished();
        }
    }

    /// <summary>
    /// Reached from the second explosion; Update shows the result once the 0.7-second timer runs
    /// out.
    /// </summary>
    void Finished() {
        HideAllBubbles();
        isFinished = true;
        timer = 0.7f;
    }

    void ShowFinishBubble() {
        if (demolPercent != null) ShowArrow(demolPercent, false);

        bool showNext = false;
        bool showReplay = false;
        bool showLevels = true;
        
        // The int cast drops any fraction, so a score of 99.9 would count as 99 and fall through
        // to the limit test. Example: with limit 60 and score 75, finishOk shows and the next
        // arrow moves.
        if ((int)gameManager.score >= 100) {
            showNext = true;
            finishPerfect.Show(0);
        } else if ((int)gameManager.score >= gameManager.limit) {
            showNext = true;
            finishOk.Show(0);
        } else {
            showReplay = true;
            showLevels = false;
            finishFail.Show(0);
        }

        // The level menu arrow always appears still. On a pass the next arrow appears and moves
        // while the replay arrow stays still. On a fail the next arrow is not shown and the replay
        // arrow moves.
        ShowArrow(levelmenuArrow, false);
        if (showLevels) ShowArrow(nextArrow, showNext);
        ShowArrow(replayArrow, showReplay);
    }

    // Update is called once per frame
    void Update()
    {
        if (isFinished)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                // Cleared first so the finish bubble and arrows are shown only once.
                isFinished = false;
                ShowFinishBubble();
            }
        }
    }
}
