/*
 * At Start, puts newMat into material slot ind when the static summer flag is set.
 */
using UnityEngine;

public class materialChanger : MonoBehaviour {

	public static bool isSummer = false;

	public Material newMat;
	public int ind;
	
	void Start () {
		
		if(isSummer){
			Material[] mats = GetComponent<Renderer>().materials;
			mats[ind] = newMat;
			// Renderer.materials returns a copy of the array, so the edited array must be assigned
			// back.
			GetComponent<Renderer>().materials = mats;
		}
	}	
}
