using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    public static int score;
    Text text;

    private void Awake(){
        text = GetComponent<Text>();
        // Reset on every Awake, so each scene load starts at 0.
        score = 0;
    }
	
	// Update is called once per frame
	void Update () {
        text.text = "Score: " + score;
	}
}
