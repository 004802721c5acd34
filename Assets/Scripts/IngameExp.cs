/*
 * Shows a temporary "+exp" popup. Each enable registers the instance as the static ixp, restarts
 * its timers, optionally colors up to three stars by the exp amount and reveals them in turn, and
 * hides itself after 4 seconds. LevelUp shows a separate badge for 2 seconds.
 */
using UnityEngine;
using System.Collections;


using UnityEngine.UI;

public class IngameExp : MonoBehaviour 
{
	/// <summary>
	/// Last enabled instance. Helpers.saveExp uses it to show the level-up badge.
	/// </summary>
	public static IngameExp ixp;
	
	public int exp;
	public Image[] stars;
	public Text expTxt;
	public GameObject lu;
	/// <summary>
	/// Reward boxes set this to false so the star animation is skipped.
	/// </summary>
	public bool bStars = true;
	
	void OnEnable()
	{
		ixp = this;
		// Clears timers from an earlier showing, so a re-enable starts a full 4-second display.
		StopAllCoroutines();
		
		foreach (Image st in stars)
			st.gameObject.SetActive(false);
		
		if (bStars)
		{
			// Stars are lit by exp: above 10 for the first, at least 30 for the second, exactly 50
			// for the third.
			if (exp > 10) makeYellow(stars[0]);
			if (exp >= 30) makeYellow(stars[1]);
			if (exp == 50) makeYellow(stars[2]);
		
			StartCoroutine("Star1");
			StartCoroutine("Star2");
			StartCoroutine("Star3");
		}
		
		expTxt.text = "+" + exp.ToString();
		StartCoroutine("LateDiss");
	}
	
	void makeYellow(Image str)
	{
		// Besides turning the star yellow, this enables its AudioSource.
		str.color = new Color32(255, 255, 0, 255);
		str.gameObject.GetComponent<AudioSource>().enabled = true;
	}
	
	IEnumerator LateDiss()
	{
		yield return new WaitForSeconds(4.0f);
		gameObject.SetActive(false);
	}
	
	IEnumerator Star1()
	{
		// The 0.25, 0.6 and 0.95 second delays reveal the stars one after another.
		yield return new WaitForSeconds(0.25f);
		stars[0].gameObject.SetActive(true);
	}
	
	IEnumerator Star2()
	{
		yield return new WaitForSeconds(0.6f);
		stars[1].gameObject.SetActive(true);
	}
	
	IEnumerator Star3()
	{
		yield return new WaitForSeconds(0.95f);
		stars[2].gameObject.SetActive(true);
	}
	
	public void LevelUp()
	{
		lu.SetActive(true);
		StartCoroutine("LULateDiss");
	}
	
	IEnumerator LULateDiss()
	{
		yield return new WaitForSeconds(2.0f);
		lu.SetActive(false);
	}
}
