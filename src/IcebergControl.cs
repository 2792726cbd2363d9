/*
 * Animates one iceberg. It picks one of two sprites at random when both are set, and bobs up and
 * down at a random slow speed between two heights drawn at start. It also drifts sideways at 1/20
 * unit per second and turns back once x passes -1 or 1.
 */
using UnityEngine;
 
public class IcebergControl : MonoBehaviour {

	public Sprite icebergSprite_1;
	public Sprite icebergSprite_2;
	
	public int direction = 1;
	
	public GameObject mySprite;
	
	private float maxHeight;
	private float minHeight;
	
	private float speed;
	
	private bool moveDown = true;
	
	// Use this for initialization
	void Start () 
	{		
		// The int overload gives a speed of 100 to 119, and the vertical step is deltaTime divided
		// by that speed.
		speed = Random.Range(100,120);
		
		maxHeight = Random.Range(-93,-96)/100f;
		minHeight = Random.Range(-89,-88)/100f;
		
		if (icebergSprite_1 != null && icebergSprite_2 != null) {
			
			if (Random.Range(0,2) == 0) {
				gameObject.GetComponent<SpriteRenderer>().sprite = icebergSprite_1;
			}
			else
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = icebergSprite_2;
			}
			
		}
		
		// Also called at start, so an iceberg spawned beyond -1 or 1 heads inward at once.
		SetDirection ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (transform.localPosition.y < maxHeight) {
			moveDown = false;
		}
		
		if (transform.localPosition.y > minHeight) {
			moveDown = true;
		}
		
		if (moveDown) {
			transform.Translate(Vector3.down*Time.deltaTime/speed);
		}
		
		if (!moveDown) {
			transform.Translate(Vector3.up*Time.deltaTime/speed);
		}
		
		transform.Translate(direction*Vector3.right*Time.deltaTime/20);
		
		SetDirection();
	}
	
	private void SetDirection()
	{
		if (transform.position.x < -1f) {
			direction = 1;
		}
		
		if (transform.position.x > 1f) {
			direction = -1;
		}
	}
}
