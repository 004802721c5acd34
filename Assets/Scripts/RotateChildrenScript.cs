/*
 * Gives each direct child a random whole-degree turn from 0 to 359 around its local Z axis, and
 * logs how many were turned.
 */
using UnityEngine;

using System;
using System.Runtime.Serialization.Formatters.Binary;

public class RotateChildrenScript : MonoBehaviour 
{
	public void RotateChildren()
	{
		int children = 0;
		
		foreach (Transform child in transform)
		{
			Vector3 r = new Vector3(0f, 0f, UnityEngine.Random.Range (0, 360));
			child.Rotate(r);
			
			++children;
		}
		
		Debug.Log ("Random children Y rotation finished. " + children + " objects rotated.");
	}
}
