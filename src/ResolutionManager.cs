/*
 * Scales this object once at start, multiplying scaleOnRatio1.y by width over height. For example,
 * 1920 by 1080 with y at 1 gives a y scale of about 1.78.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
	private Transform myTrans;
	private float widthHeightRatio;
	public Vector2 scaleOnRatio1 = new Vector2(1f, 1f);
	
	void Start ()
	{
		myTrans = transform;
		SetScale ();
	}


	void SetScale ()
	{
		widthHeightRatio = ((float)Screen.width / Screen.height);
		myTrans.localScale = new Vector3 (scaleOnRatio1.x, widthHeightRatio * scaleOnRatio1.y, 1);
	}
}
