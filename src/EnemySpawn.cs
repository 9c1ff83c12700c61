/*
 * Spawns enemies at this object's position on a timer whose start (1–10 s) and period (8–15 s) are
 * randomised once.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour {

	public float enemyBegin;
	public float enemyDelay;
	public GameObject smallEnemy;
	public GameObject bigEnemy;

	// Use this for initialization
	void Start () {
		enemyBegin = Random.Range (1.0f, 10.0f);
		enemyDelay = Random.Range (8.0f, 15.0f);
		InvokeRepeating ("SpawnEnemy", enemyBegin, enemyDelay);
	}

	void SpawnEnemy() {
		// The int range is 0–9, so 4 to 9 (six in ten) give a small enemy and the rest a big one.
		if (Random.Range (0, 10) > 3) {
			Instantiate (smallEnemy, transform.position, transform.rotation);
		} else {
			Instantiate (bigEnemy, transform.position, transform.rotation);
		}
	}
	
}
