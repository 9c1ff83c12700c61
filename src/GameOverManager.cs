/*
 * Shows the final score after a game and compares it with three high scores stored in PlayerPrefs.
 * If it places, the table shifts down, a medal is shown, and a name popup opens while the replay
 * and menu buttons are disabled. OnClickOk stores the name under the key for the earned place.
 * Start also loads a banner and an interstitial ad, shows the banner at once and polls for the
 * interstitial from three seconds on. Both buttons cancel that polling and destroy both ads before
 * loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class GameOverManager : MonoBehaviour {

    public Text text;
    public Text error;

    public Image medalImage;
    public Sprite medal1;
    public Sprite medal2;
    public Sprite medal3;

    public Button btnReplay;
    public Button btnMenu;

    public Canvas enterNamePopup;
    public InputField inpPlayer;

    private AudioSource backgroundMusic;
    private string player;
    private string player1;
    private string player2;
    private int score;
    private int score1;
    private int score2;
    private int score3;
    /// <summary>
    /// Place in the high-score table: 1 to 3, or 0 when the score did not place. OnClickOk appends
    /// it to "player" to build the name key.
    /// </summary>
    private int place = 0;
    private BannerView bannerView;
    private InterstitialAd interstitial;

    // Use this for initialization
    void Start () {
        backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();
        backgroundMusic.volume = InGameManager.musicVolume;

        player1 = PlayerPrefs.GetString("player1", "Player");
        player2 = PlayerPrefs.GetString("player2", "Player");
        score1 = PlayerPrefs.GetInt("score1", 0);
        score2 = PlayerPrefs.GetInt("score2", 0);
        score3 = PlayerPrefs.GetInt("score3", 0);
        // "score" is written by InGameManager.EndGame just before the game-over scene is loaded.
        score = PlayerPrefs.GetInt("score", 0);

        // Only a score strictly above the third entry counts, so a tie with score3 shows as a
        // plain score. Example: with stored 50, 30, 10 and a score of 40, the score fails against
        // score1 but beats score2, so it takes place 2 and 30 moves to third.
        if (score > score3) {
            text.text = "New high score:\n " + score;
            if (score > score1) {
                medalImage.sprite = medal1;
                PlayerPrefs.SetString("player2", player1);
                PlayerPrefs.SetString("player3", player2);
                PlayerPrefs.SetInt("score1", score);
                PlayerPrefs.SetInt("score2", score1);
                PlayerPrefs.SetInt("score3", score2);
                place = 1;
            } else if (score > score2) {
                medalImage.sprite = medal2;
                PlayerPrefs.SetString("player3", player2);
                PlayerPrefs.SetInt("score2", score);
                PlayerPrefs.SetInt("score3", score2);
                place = 2;
            } else {
                medalImage.sprite = medal3;
                PlayerPrefs.SetInt("score3", score);
                place = 3;
            }

            btnMenu.enabled = false;
            btnReplay.enabled = false;
            error.enabled = false;
            enterNamePopup.enabled = true;

        } else {
            enterNamePopup.enabled = false;
            medalImage.enabled = false;
            text.text = "Score:\n" + score;
        }

        RequestBanner();
        RequestInterstitial();
        Invoke("ShowInterstitial", 3);
        bannerView.Show();
    }

    void Update() {
        
    }

    public void OnClickReplay() {
        bannerView.Hide();
        // Stops a pending or retrying interstitial and releases both ads before leaving the scene.
        CancelInvoke("ShowInterstitial");
        bannerView.Destroy();
        interstitial.Destroy();
        Application.LoadLevel("InGame");
    }

    public void OnClickMenu() {
        bannerView.Hide();
        CancelInvoke("ShowInterstitial");
        bannerView.Destroy();
        interstitial.Destroy();
        Application.LoadLevel("Menu");
    }

    public void OnClickOk() {
        // Names must be 1 to 12 characters long; otherwise the error text appears and the popup
        // stays open with the buttons still disabled.
        if (inpPlayer.text.Length < 1 || inpPlayer.text.Length > 12) {
            error.enabled = true;
            return;
        }
        PlayerPrefs.SetString("player" + place, inpPlayer.text);
        enterNamePopup.enabled = false;
        btnMenu.enabled = true;
        btnReplay.enabled = true;
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = createAdRequest();
        bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd(createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .Build();
    }

    void ShowInterstitial() {
        // If the ad has not loaded yet, the method schedules itself again one second later, so it
        // keeps polling until the ad can be shown.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        } else {
            Invoke("ShowInterstitial", 1);
        }
    }
}
