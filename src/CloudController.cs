/*
 * Background cloud that picks one of four sprites at random on start, drifts down at a fixed speed
 * and destroys itself once below y = -5.5.
 */
using UnityEngine;

public class CloudController : MonoBehaviour {

    public float speed = 1f;
    public Sprite cloud1;
    public Sprite cloud2;
    public Sprite cloud3;
    public Sprite cloud4;
    private SpriteRenderer spriteRenderer;
    public float thresold;

    // Use this for initialization
    void Start () {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        thresold = Random.Range(0f, 10f);
        // thresold is uniform over 0 to 10, so each sprite gets a quarter of the range; for
        // example, 6.1 falls in [5, 7.5) and picks cloud3.
        if (thresold < 2.5f) {
            spriteRenderer.sprite = cloud1;
        } else if (thresold < 5) {
            spriteRenderer.sprite = cloud2;
        } else if (thresold < 7.5f) {
            spriteRenderer.sprite = cloud3;
        } else {
            spriteRenderer.sprite = cloud4;
        }
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
        if (transform.position.y < -5.5)
        {
            Destroy(gameObject);
        }
    }
}
