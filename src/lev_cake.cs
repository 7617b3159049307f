/*
 * Drives this level's tutorial hints from NotificationCenter events. Selecting a tool hides the
 * opening bubble and the tool arrow. Planting a bomb points at the detonator, and the first
 * planting also asks for several bombs. An explosion hides both of these hints again. Arrows fade
 * in and out through iTween scaling over 0.75 seconds, and Finished arms a short timer that Update
 * counts down before ShowFinishBubble.
 */
using UnityEngine;


/**
 * Tutorial Level "EASY AS CAKE" script
 */
public class lev_cake : MonoBehaviour {

    // Level manager for playing music, etc
    public GameManager gameManager;

    // Speech bubbles in the level
    public SpeechBubble lookslikeBubble;
    public SpeechBubble placeSeveral;
    
    // Arrows on the level
    private GameObject[] allArrows;
    public GameObject detonateArrow;
    public GameObject selectToolArrow;

    private int bombsPlanted = 0;
    private bool isFinished = false;
    private float timer = 0.0f;

    void Start() {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnToolSelect");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBombExplode");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBombPlanted");

        // Every entry must be assigned, since the loop below calls SetActiveRecursively on each
        // one.
        allArrows = new GameObject[] {
            detonateArrow, selectToolArrow,
        };
        // Hide all just to be sure
        for (int i = 0; i < allArrows.Length; i++)
        {
            allArrows[i].SetActiveRecursively(false);
        }


        // Disable all those bubbles not to beshown in the beginning of the 
        // level as they are shown dynamically depending on player progress
        placeSeveral.gameObject.SetActiveRecursively(false);
        lookslikeBubble.gameObject.SetActiveRecursively(false);

        lookslikeBubble.Show(0f, 4f);
        
        // The tool select arrow must be shown in the beginning hinting player
        // to do something
        ShowArrow(selectToolArrow);
    }


    void OnBombPlanted(NotificationCenter.Notification n) {
        ShowArrow(detonateArrow);

        // Example: the first planting sees 0 and shows placeSeveral, and the second sees 1 and
        // hides it.
        if (bombsPlanted == 0) placeSeveral.Show(0f, 0f);
        if (bombsPlanted > 0) placeSeveral.Hide();


        bombsPlanted++;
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
    public void ShowArrow(GameObject a, bool move)
    {
        a.SetActiveRecursively(true);

        SinPosition sp = a.GetComponent<SinPosition>();
        if (sp != null) sp.enabled = move;

        iTween.ScaleTo(a, new Vector3(1f, 1f, 1f), 0.75f);
    }

    /**
     * Hides given arrow
     */
    public void HideArrow(GameObject a) {
        // Only scales the arrow to zero, so the arrow object stays active.
        iTween.ScaleTo(a, new Vector3(0f, 0f, 0f), 0.75f);
    }



    void OnToolSelect(NotificationCenter.Notification n) {
        HideArrow(selectToolArrow);
        lookslikeBubble.Hide();
    }

    void OnBombExplode(NotificationCenter.Notification n) {
        placeSeveral.Hide();
        HideArrow(detonateArrow);
    }







    /// <summary>
    /// Update waits these 0.7 seconds of frame time before showing the finish bubble.
    /// </summary>
    void Finished() {
        isFinished = true;
        timer = 0.7f;
    }

    void ShowFinishBubble() { }

    // Update is called once per frame
    void Update() {
        // While isFinished is set, timer is reduced by each frame's time, and ShowFinishBubble is
        // called once the timer goes below zero.
        if (isFinished) {
            timer -= Time.deltaTime;
            if (timer < 0) {
                isFinished = false;
                ShowFinishBubble();
            }
        }
    }
}
