using UnityEngine;

public class MineFieldControl : MonoBehaviour {
	public GameObject mine; //mine image
	public Vector3 spawnPosition; //position of spawning
	public int minesAmoount = 1; //how many mines would be around the map?

	void Start () {
		for (int i=0; i<minesAmoount;i++) {
			SpawnMines();
		}
	}

	void Update () {
	
	}

	void SpawnMines() {
		// Random.Range with float bounds returns a value between them in either order, so the
		// reversed Y and Z bounds still give values in -1.1..-1 and -2..-0.5.
		float randomX = UnityEngine.Random.Range(-1.0f, 1.1f);
		float randomY = UnityEngine.Random.Range(-1.0f, -1.1f);
		float randomZ = UnityEngine.Random.Range(-0.5f, -2.0f);
		// Positions are world coordinates; only the rotation is taken from this object.
		Instantiate(mine, new Vector3(randomX, randomY, randomZ), transform.rotation); //spawn mine around the center

	}
}
