/*
 * Holds game-wide state that other scripts read each frame: whether play continues, the sound and
 * music volumes, and the current enemy speeds. Every 10 seconds both enemy speeds rise by
 * deltaSpeed until the small enemy has gained at least 2. When PlayerController clears isPlaying,
 * Update calls EndGame, which saves the score and loads the game-over scene three seconds later.
 * The settings popup pauses play by setting Time.timeScale to 0, and the volume sliders save their
 * values to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameManager : MonoBehaviour {

	public static bool isPlaying;
	public static float soundVolume;
	public static float musicVolume;

	private AudioSource backgroundMusic;

	public float smallEnemyStartSpeed;
    public float bigEnemyStartSpeed;
	public static float smallEnemySpeed;
    public static float bigEnemySpeed;
	public float deltaSpeed;

	public Canvas gameControl;
	public Canvas settingPopup;
	public Canvas redDPad;
	public Canvas blueDPad;
	public Button btnSetting;
    public Slider sldSoundVolume;
    public Slider sldMusicVolume;

	// Use this for initialization
	void Start () {
        settingPopup.enabled = false;
		isPlaying = true;
		smallEnemySpeed = smallEnemyStartSpeed;
        bigEnemySpeed = bigEnemyStartSpeed;
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 0.5f);
		musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.5f);

		backgroundMusic = GameObject.Find("Background Music").GetComponent<AudioSource>();
		backgroundMusic.volume = musicVolume;

		InvokeRepeating ("IncreaseSpeed", 10, 10);
		// Reset here because OnClickSetting can leave the time scale at 0 when the player leaves
		// through the menu button.
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isPlaying) {
			EndGame();
		}
	}

	private void IncreaseSpeed() {
		smallEnemySpeed += deltaSpeed;
        bigEnemySpeed += deltaSpeed;

        // For example, with deltaSpeed 0.5 the check passes on the fourth call (a gain of 2.0),
        // about 40 seconds in, and the timer is cancelled.
        if (smallEnemySpeed - smallEnemyStartSpeed >= 2) {
			CancelInvoke("IncreaseSpeed");
		}
	}

	public void EndGame() {
		PlayerPrefs.SetInt ("score", ScoreManager.score);
		Invoke ("ShowGameOverScence", 3);
	}

	void ShowGameOverScence() {
		Application.LoadLevel ("GameOver");
	}

	public void OnClickSetting() {
		Time.timeScale = 0;
		btnSetting.enabled = false;
		redDPad.enabled = false;
		blueDPad.enabled = false;
		settingPopup.enabled = true;
        sldSoundVolume.value = soundVolume;
        sldMusicVolume.value = musicVolume;
	}

	public void OnClickResmuse() {
        settingPopup.enabled = false;
        btnSetting.enabled = true;
        redDPad.enabled = true;
        blueDPad.enabled = true;
        Time.timeScale = 1;
    }

	public void OnClickMenu() {
		Application.LoadLevel ("Menu");
	}

	void OnApplicationPause() {
		OnClickSetting ();
	}

    public void OnSoundVolumeChange() {
        soundVolume = sldSoundVolume.value;
        PlayerPrefs.SetFloat("soundVolume", soundVolume);
    }

    public void OnMusicVolumeChange() {
        float volume = sldMusicVolume.value;
        // Stored in musicVolume too: OnClickSetting and GameOverManager.Start read it back.
        musicVolume = volume;
        backgroundMusic.volume = volume;
        PlayerPrefs.SetFloat("musicVolume", volume);
    }
}
