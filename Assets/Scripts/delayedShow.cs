/*
 * Activates the given object one frame after delayedON is called, through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class delayedShow : MonoBehaviour {

    //METHODS
    
    IEnumerator delayedGO(GameObject obj)
    {
		yield return null;
    	obj.SetActive(true);
    }

    public void delayedON(GameObject obj)
    {
		StartCoroutine(delayedGO(obj));
    }

}
