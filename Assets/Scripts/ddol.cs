/*
 * Keeps this object alive across scene loads.
 */
using UnityEngine;

public class ddol : MonoBehaviour {

	void Start () 
	{
		DontDestroyOnLoad (gameObject);
	}
}
