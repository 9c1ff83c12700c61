/*
 * Moves the player ship each frame in the direction last set by SetDirection, kept within x ±7.5
 * and y ±5. Fire spawns a bullet from the gun child, at most once per fireRate seconds and only
 * while the game is playing. Any collision ends the game through InGameManager.isPlaying, destroys
 * the ship and spawns an explosion.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public GameObject bullet;
	public float speed = 5.0f;
	public Sprite spriteNormal;
	private SpriteRenderer spriteRenderer;

	private int direction; // 1: up, 2: right, 3: down, 4: left
	public GameObject bang;
	private GameObject body;
	private GameObject gun;
    private AudioSource fireSound;

    public float fireRate;
    private float nextFire;
    

    // Use this for initialization
    void Start () {
		body = transform.FindChild ("Body").gameObject;
		gun = transform.FindChild ("Gun").gameObject;
		spriteRenderer = body.GetComponent<SpriteRenderer>();

		if (spriteRenderer != null) {
			spriteRenderer.sprite = spriteNormal;
		}
		// 0 matches no case, so the ship stays still until SetDirection is called.
		direction = 0;
        fireSound = gameObject.GetComponent<AudioSource>();

        nextFire = 0.0f;
    }
	
	// Update is called once per frame
	void Update () {
		switch (direction) {
		case 1: // up
			// The bound is checked before the move, so the ship can pass the edge by up to one
			// frame's step.
			if (transform.position.y < 5.0) {
				transform.Translate(Vector3.up * speed * Time.deltaTime);
			}
			break;
		case 2: // right
			if (transform.position.x < 7.5) {
				transform.Translate(Vector3.right * speed * Time.deltaTime);
			}
			break;
		case 3: // down
			if (transform.position.y > -5.0) {
				transform.Translate(Vector3.down * speed * Time.deltaTime);
			}
			break;
		case 4: // left
			if (transform.position.x > -7.5) {
				transform.Translate(Vector3.left * speed * Time.deltaTime);
			}
			break;
		default:
			break;
		}

        fireSound.volume = InGameManager.soundVolume;
    }

	void OnCollisionEnter2D(Collision2D collison) {
		InGameManager.isPlaying = false;
		Destroy (gameObject);
		Instantiate (bang, transform.position, Quaternion.identity);
	}

	public void SetDirection(int direction) {
		this.direction = direction;
	}

	public void SetSprite(Sprite sprite) {
		if (spriteRenderer != null && InGameManager.isPlaying) {
			spriteRenderer.sprite = sprite;
		}
	}

	public void Fire() {
        if (InGameManager.isPlaying && IsOkToShoot()) {
            fireSound.Play();

            Instantiate (bullet, gun.transform.position, gun.transform.rotation);
		}
	}

    bool IsOkToShoot() {
        // For example, with fireRate 0.25, a shot at 10.0 s sets nextFire to 10.25, and calls
        // before then are refused.
        if (Time.time > nextFire) {
            nextFire = Time.time + fireRate;
            return true;
        }
        return false;
    }
}
