/*
 * Moves a small enemy each frame at the shared small-enemy speed and destroys it below y = -5.5.
 * Eight in ten small enemies get a single gun that fires on a repeating timer. Each bullet hit
 * takes one health, and the killing hit adds 1 to the score. Touching the player destroys the
 * enemy at once, and both kinds of death spawn an explosion.
 */
using UnityEngine;

public class SmallEnemyController : MonoBehaviour {

	private float speed;
    public int health;

	public GameObject bang;
	public GameObject bullet;
	private GameObject gun;
    private AudioSource fireSound;

	// Use this for initialization
	void Start () {
        fireSound = gameObject.GetComponent<AudioSource>();

        // The int range is 0–9, so the values 2 to 9 arm the enemy; unarmed enemies leave gun
        // unset and never schedule Fire.
        if (Random.Range (0, 10) >= 2) {
			gun = transform.FindChild ("Gun").gameObject;
            InvokeRepeating ("Fire", 0.5f, Random.Range (2.3f, 2.8f));
 		}
	}

	// Update is called once per frame
	void Update () {
		speed = InGameManager.smallEnemySpeed;
        fireSound.volume = InGameManager.soundVolume - 0.1f;

        transform.Translate (Vector3.up * speed * Time.deltaTime);
		if (transform.position.y < -5.5) {
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collison) {
        if (collison.gameObject.tag == "Bullet") {
            health--;

            if (health == 0) {
                ScoreManager.score++;
            }
        } else if (collison.gameObject.tag == "Player") {
            health = 0;
        }

        if (health == 0) {
            Destroy(gameObject);
            Instantiate(bang, transform.position, transform.rotation);
        }
	}

	void Fire() {
        fireSound.Play();

        Instantiate (bullet, gun.transform.position, gun.transform.rotation);
	}
}
