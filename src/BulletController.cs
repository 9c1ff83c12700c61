using UnityEngine;

public class BulletController : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (Vector3.up * speed * Time.deltaTime);
		// Player bullets are removed once past y 5.
		if (transform.position.y > 5f) {
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collison) {
		// Any collision removes the bullet.
		Destroy (gameObject);
	}
}
