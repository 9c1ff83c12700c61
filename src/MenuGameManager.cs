/*
 * Drives the main menu by switching between the menu canvas and a high-score popup. It shows three
 * saved names and scores, and keeps two volume sliders in step with values stored in PlayerPrefs.
 * The music volume is also applied to the background track straight away.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class MenuGameManager : MonoBehaviour {

    public Button btnPlay;
    public Button btnHighScore;
    public Canvas menu;
    public Canvas highScorePopup; 

    private AudioSource backgroundMusic;

    public Slider sldSoundVolume;
	public Slider sldMusicVolume;

    public Text first;
    public Text second;
    public Text third;  

	// Use this for initialization
	void Start () {
        menu.enabled = true;
        highScorePopup.enabled = false;

        // Both volumes default to 0.5 when nothing has been saved yet.
        float sfxVol = PlayerPrefs.GetFloat("soundVolume", 0.5f);
        float musicVol = PlayerPrefs.GetFloat("musicVolume", 0.5f);
        // Needs a scene object named exactly Background Music that has an AudioSource. Without one
        // this line throws, and the sliders are never set.
        backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();
        backgroundMusic.volume = musicVol;
        sldSoundVolume.value = sfxVol;
        sldMusicVolume.value = musicVol;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnClickPlay() {
        Application.LoadLevel("InGame");
    }

    public void OnClickHighScore() {

        // Slots with nothing saved show as "Player: 0".
        string player1 = PlayerPrefs.GetString("player1", "Player");
        string player2 = PlayerPrefs.GetString("player2", "Player");
        string player3 = PlayerPrefs.GetString("player3", "Player");

        int score1 = PlayerPrefs.GetInt("score1", 0);
        int score2 = PlayerPrefs.GetInt("score2", 0);
        int score3 = PlayerPrefs.GetInt("score3", 0);

        first.text = player1 + ": " + score1.ToString();
        second.text = player2 + ": " + score2.ToString();
        third.text = player3 + ": " + score3.ToString();

        menu.enabled = false;
        highScorePopup.enabled = true;
    }

    public void OnClickClose() {
        menu.enabled = true;
        highScorePopup.enabled = false;
    }

    public void OnSoundVolumeChange(){
		float volume = sldSoundVolume.value;
		// This value is only saved; nothing in this class applies the effects volume.
		PlayerPrefs.SetFloat ("soundVolume", volume);
	}
	
	public void OnMusicVolumeChange(){
		float volume = sldMusicVolume.value;
		backgroundMusic.volume = volume;
		PlayerPrefs.SetFloat ("musicVolume", volume);
	}
}
