using System.Collections;
using UnityEngine;

using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Editor helper that places a mark every 5 distance units from the first hit up to maxDistance.
/// </summary>
public class RecordCheckScript : MonoBehaviour 
{
	public int maxDistance;

	// Worker variables

	private float nextDistance = 0;
	// Odleglosc od startu aktualnego promienia do aktualnego punktu (kafelka)
	private float distance = 0;
	// Pierwszy raz (dla promienia) sprawdzamy odleglosc
	private bool firstRay;
	// Poprzedni trafiony punkt, aby wyliczyc odleglosc
	private Vector3 lastTouch;

	/// <summary>
	/// Fixed step of 5 cm, so 0.05 units per frame.
	/// </summary>
	private int rayMove = 5;
	private Vector3 jumpStart;
	
	public IEnumerator routine = null;

	/// <summary>
	/// Marks are named by target: mark0, mark5, mark10 and so on. The loop stops once distance
	/// exceeds maxDistance.
	/// </summary>
	public IEnumerator PlaceMarks()
	{
		Debug.Log ("Placing marks...");
		
		// Usun wszystkie znaczniki
		GameObject[] oldLines = GameObject.FindGameObjectsWithTag("marks");
		foreach (GameObject line in oldLines)
		{
			DestroyImmediate(line);
		}
		
		Debug.Log ("Old marks deleted.");
		
		distance = 0;
		firstRay = true;
		nextDistance = 0;

		// Needs objects named "Jump Point" and "Marks", and a "mark" prefab under Resources.
		jumpStart = GameObject.Find("Jump Point").transform.position; 
		
		// Wszystkie inicjalizacje zrobione, czynnosci powtarzalne tylko od tego miejsca
		
		while (distance <= maxDistance)
		{
			RaycastHit hit;
			if ( (Physics.Raycast (jumpStart, -Vector3.up, out hit, 1000f)) && (hit.transform.tag == "bula") )
			{	// Uderzyliśmy w bulę
				// The first hit only seeds lastTouch, so mark0 appears on the second hit.
				if (firstRay)
				{
					lastTouch = hit.point;
					firstRay = false;
				}
				else
				{
					// Same half-length rule as PlaceGrassScript, so marks and lines agree.
					distance += (lastTouch - hit.point).magnitude * 0.5f;
					lastTouch = hit.point;
					
					// Sprawdz czy kwalifikujemy sie do postawienia znacznika
					if (distance >= nextDistance)
					{
						// Tak, postaw go u "hit.point"
						GameObject newLine = Instantiate(Resources.Load ("mark"), hit.point, 
						                                 Quaternion.Euler(Vector3.zero)) as GameObject;
						newLine.transform.parent = GameObject.Find("Marks").transform;
						newLine.name = "mark" + nextDistance.ToString();

						nextDistance += 5;
						Debug.Log ("Mark placed at " + distance.ToString("F3") + " m.");
					}
				}
			}
			
			jumpStart += new Vector3(rayMove * 0.01f, 0f, 0f);
			yield return null;
		}
		
		Debug.Log ("All marks placed.");
		
	}
	
	public void DeleteMarks()
	{
		// Usun wszystkie znaczniki
		GameObject[] oldLines = GameObject.FindGameObjectsWithTag("marks");
		foreach (GameObject line in oldLines)
		{
			DestroyImmediate(line);
		}
		
		Debug.Log ("Old marks deleted.");
	}
}
