using UnityEngine;

public class EnemyBulletController : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves along local up and is removed once below y -5.
		transform.Translate (Vector3.up * speed * Time.deltaTime);
		if (transform.position.y < -5f) {
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collison) {
		Destroy (gameObject);
	}
}
