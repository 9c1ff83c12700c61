/*
 * Moves a big enemy each frame at the shared big-enemy speed and destroys it once it falls below y
 * = -5.5. Seven in ten big enemies get two guns, and each gun fires one bullet on a repeating
 * timer. Each player bullet takes one health, and the hit that reaches zero adds 2 to the score.
 * Touching the player destroys the enemy at once, and both kinds of death spawn an explosion.
 */
using UnityEngine;

public class BigEnemyController : MonoBehaviour {

	private float speed;
    public int health;

	public GameObject bang;
	public GameObject bullet;
	private GameObject gun1;
	private GameObject gun2;
    private AudioSource fireSound;

	// Use this for initialization
	void Start () {
        fireSound = gameObject.GetComponent<AudioSource>();

		// Random.Range with ints excludes 10, so the values 3 to 9 (seven of ten) arm this enemy;
		// unarmed ones never look up gun1 and gun2, which Fire reads.
		if (Random.Range (0, 10) >= 3) {
			gun1 = transform.FindChild ("Gun1").gameObject;
			gun2 = transform.FindChild ("Gun2").gameObject;
			InvokeRepeating ("Fire", 0.5f, Random.Range (2.5f, 3.2f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Read every frame so speed-ups from InGameManager also apply to enemies already on
		// screen.
		speed = InGameManager.bigEnemySpeed;
        fireSound.volume = InGameManager.soundVolume - 0.1f;

		transform.Translate (Vector3.up * speed * Time.deltaTime);
		if (transform.position.y < -5.5) {
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collison) {
		if (collison.gameObject.tag == "Bullet") {
            health--;

            // Compared with exactly zero, so only the bullet that makes the kill awards the bonus;
            // a player collision scores nothing.
            if (health == 0) {
                ScoreManager.score += 2;
            }
        } else if (collison.gameObject.tag == "Player") {
            health = 0;
        }

        if (health == 0) {
			Destroy (gameObject);
            Instantiate(bang, transform.position, transform.rotation);
        }
	}

	void Fire() {
        fireSound.Play();

        Instantiate (bullet, gun1.transform.position, gun1.transform.rotation);
		Instantiate (bullet, gun2.transform.position, gun2.transform.rotation);
	}
}
