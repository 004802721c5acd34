using System.Collections;
using UnityEngine;

using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Editor helper that lays distance lines on the slope by stepping a downward ray along +x.
/// </summary>
public class PlaceGrassScript : MonoBehaviour 
{
	// Miejsca, do ktorych mamy zmierzyc dystans - z grafiki na stronie
	public int[] linesToPlace;
	
	// Indeks czerwonej linii do narysowania
	public int redLineIndex;
	
	// Ilosc centymetrow, o ktore bula sie przesunie dla kazdego promienia
	public int rayMove;
	
	// Worker variables
	
	// Odleglosc od startu aktualnego promienia do aktualnego punktu (kafelka)
	private float distance;
	// Pierwszy raz (dla promienia) sprawdzamy odleglosc
	private bool firstRay;
	// Poprzedni trafiony punkt, aby wyliczyc odleglosc
	private Vector3 lastTouch;
	
	// Indeks aktualnie narysowanej linii (aby wykonac drugi raz samo)
	private int currentLine;
	private Vector3 jumpStart;
	
	public IEnumerator routine;
	
	/// <summary>
	/// linesToPlace must ascend: at most one line is placed per step, once the distance reaches the
	/// next value. The loop ends only when every line is placed.
	/// </summary>
	public IEnumerator PlaceGrass()
	{
		Debug.Log ("Placing grass lines...");
		
		if (linesToPlace.Length == 0)
		{
			Debug.Log ("Add lines to place.");
			yield break;
		}
		
		// A zero step would cast from the same point forever.
		if (rayMove == 0)
		{
			Debug.Log ("Add ray movement in [cm].");
			yield break;
		}
		
		// Usun wszystkie linie
		GameObject[] oldLines = GameObject.FindGameObjectsWithTag("lines");
		foreach (GameObject line in oldLines)
		{
			// DestroyImmediate works in edit mode and clears old lines before new ones go in.
			DestroyImmediate(line);
		}
		
		Debug.Log ("Old lines deleted.");
		
		distance = 0;
		firstRay = true;
		currentLine = 0;
		
		// Needs objects named "Jump Point" and "Lines", and grass_line_red and grass_line_green
		// prefabs under Resources.
		jumpStart = GameObject.Find("Jump Point").transform.position; 
		
		// Wszystkie inicjalizacje zrobione, czynnosci powtarzalne tylko od tego miejsca
		
		while (currentLine < linesToPlace.Length)
		{
			RaycastHit hit;
			// Only hits tagged "bula" count; misses keep lastTouch, so a gap is measured as one
			// straight segment.
			if ( (Physics.Raycast (jumpStart, -Vector3.up, out hit, 1000f)) && (hit.transform.tag == "bula") )
			{	// Uderzyliśmy w bulę
				// The first hit only seeds lastTouch; distance is measured from there.
				if (firstRay)
				{
					lastTouch = hit.point;
					firstRay = false;
				}
				else
				{
					// Half the world-space length between consecutive hits is added.
					distance += (lastTouch - hit.point).magnitude * 0.5f;
					lastTouch = hit.point;
					
					// Sprawdz czy kwalifikujemy sie do narysowania kolejnej linii
					if (distance >= linesToPlace[currentLine])
					{
						// Tak, narysuj ją u "hit.point"
						GameObject newLine = Instantiate(Resources.Load ("grass_line_" + ((currentLine == redLineIndex) ? "red" : "green")), hit.point, 
							Quaternion.Euler(Vector3.zero)) as GameObject;
						newLine.transform.parent = GameObject.Find("Lines").transform;
						
						++currentLine;
						Debug.Log ("Line " + currentLine + " placed at " + distance.ToString("F3") + " m.");
					}
				}
			}
			
			// rayMove is in cm: 50 moves the ray 0.5 units per frame.
			jumpStart += new Vector3(rayMove * 0.01f, 0f, 0f);
			yield return null;
		}
		
		Debug.Log ("All lines placed.");
	
	}
	
	public void DeleteGrass()
	{
		// Usun wszystkie linie
		GameObject[] oldLines = GameObject.FindGameObjectsWithTag("lines");
		foreach (GameObject line in oldLines)
		{
			DestroyImmediate(line);
		}
		
		Debug.Log ("Old lines deleted.");
	}
}
