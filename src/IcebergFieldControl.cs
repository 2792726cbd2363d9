/*
 * Spawns two copies of the iceberg prefab at a random x from -0.8 to 0.8 and a random depth, the
 * first drifting left and the second right.
 */
using UnityEngine;

public class IcebergFieldControl : MonoBehaviour
{
	public GameObject iceberg;
	
	void Start () 
	{
		int rnd;
		GameObject icebergObj;
		
		rnd = Random.Range(0,3);
		
		for (int k = 0;k<=1;k++) {
			
			icebergObj = Instantiate(iceberg,new Vector3(Random.Range(-0.8f,0.8f),iceberg.transform.position.y,Random.Range(-1.5f,0.5f)), iceberg.transform.rotation);
			if (k == 0) {
				icebergObj.GetComponent<IcebergControl>().direction = -1;
			}
			if (k == 1) {
				icebergObj.GetComponent<IcebergControl>().direction = 1;
			}
		}
	}

	void Update () {
	
	}
}
