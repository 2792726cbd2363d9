/*
 * Makes the mesh blink: every 0.4 s a coroutine hides it after 0.2 s and shows it again 0.2 s
 * later.
 */
using UnityEngine;
using System.Collections;

public class blink_torpeda : MonoBehaviour {

    public MeshRenderer meshRenderer;

    void Awake () {
       InvokeRepeating("BlinkIt",0.0f, 0.4f);
   }
 
   IEnumerator Blink ()
   {
       yield return new WaitForSeconds(0.2f);
       meshRenderer.enabled = false;
 
       yield return new WaitForSeconds(0.2f);
       meshRenderer.enabled = true;
   }
 
   void BlinkIt ()
   {
       StartCoroutine("Blink");
   }
} 
