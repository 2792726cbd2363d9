/*
 * Hides the linked sprite object whenever this component is enabled.
 */
using UnityEngine;

public class removeSpriteToKill : MonoBehaviour{

	public GameObject sprite;
	
	void OnEnable (){
		sprite.SetActive(false);
	}
} 
