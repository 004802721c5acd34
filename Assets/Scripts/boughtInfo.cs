/*
 * Holds one purchasable item: its index, name, bought flag and price text. Being Serializable lets
 * BinaryFormatter-based Helpers.ObjectToStr encode it.
 */
using UnityEngine;


using System;

[Serializable]
public class boughtInfo
{
	public int index;
	public string name;
	public bool bought;
	/// <summary>
	/// The price is kept as text rather than as a number.
	/// </summary>
	public string price;
	
	public boughtInfo(int ind, string nm, bool bt, string pr)
	{
		index = ind;
		name = nm;
		bought = bt;
		price = pr;
	}
}
