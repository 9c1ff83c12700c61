using UnityEngine;

public class CloudSpawn : MonoBehaviour {

	public float cloudBegin;
	public float cloudDelay;
	public GameObject cloud;

	// Use this for initialization
	void Start () {
		// First cloud after 3 to 10 s, then one every 10 to 20 s, both fixed per spawner.
		cloudBegin = Random.Range (3.0f, 10.0f);
		cloudDelay = Random.Range (10.0f, 20.0f);
		InvokeRepeating ("SpawnCloud", cloudBegin, cloudDelay);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SpawnCloud() {
		Instantiate (cloud, transform.position, transform.rotation);
	}
}
