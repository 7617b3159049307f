/*
 * Drives the level-unlock purchase screen: it initializes billing with a public key, starts the
 * purchase on click, and goes back to the stored lastScene or else mainmenu.
 */
using UnityEngine;

public class InAppGooglePlay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        
        string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        IABAndroid.init(publicKey);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void PurchaseClicked()
    {
        IABAndroid.purchaseProduct("com.melterio.jod.unlocklevels");
    }
    
    public void BackClicked()
    {
        string scene = "mainmenu";
        
        // Deleting the key after reading it means a later back press falls back to mainmenu unless
        // lastScene is set again.
        if (PlayerPrefs.HasKey("lastScene")) {    
            scene = PlayerPrefs.GetString("lastScene");
            PlayerPrefs.DeleteKey("lastScene");
        }
        
        Application.LoadLevel(scene);
    }
}
