/*
 * Turns saved experience into a level from 1 to 50 with a matching bar width, and prints the
 * current season, which begins in November.
 */
using UnityEngine;
using UnityEngine.UI;

public class expText : MonoBehaviour {
	
	public RectTransform bar;
	public Text season;
	
	void OnEnable()
	{
		float exp = Helpers.loadExp();
		
		// 921700 is where level 49 ends by the formula below.
		if(exp >= 921700)
		{
			GetComponent<Text>().text = "50";
			bar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
		}
		else
		{
			//LVL
			int lv = 1;
			// Level L ends at 100(1+4(L-1)^2) points and starts where level L-1 ends. With 500
			// points, ceil(sqrt(4)/2+1)=2, the range is 100 to 500 and progress is 1, so the level
			// moves up to 3. Level 3 has range 500 to 1700 and progress 0, shown as the 0.05
			// minimum.
			if(exp >= 100) //1 lvl
				lv = (int)Mathf.Ceil(Mathf.Sqrt(exp/100 - 1)/2 + 1);
			
			if(lv > 50)
				lv = 50;
			
			//LVL START
			int lv_poz = 0;
	
			if(lv != 1)
				lv_poz = (int)Mathf.Ceil(100*(1+4*Mathf.Pow(lv-2,2)));
	
			//LV END
			int lv_kon = (int)Mathf.Ceil(100*(1+4*Mathf.Pow(lv-1,2)));

			//PROGRESS
			float lv_proc = (exp-lv_poz)/(lv_kon-lv_poz);
			if(lv_proc == 1 && lv < 50)
			{
				lv ++;

				//LVL START
				lv_poz = 0;
								
				if(lv != 1)
					lv_poz = (int)Mathf.Ceil(100*(1+4*Mathf.Pow(lv-2,2)));

				//LV END
				lv_kon = (int)Mathf.Ceil(100*(1+4*Mathf.Pow(lv-1,2)));
				
				lv_proc = (exp-lv_poz)/(lv_kon-lv_poz);
			}
			
			if(lv_proc < 0.05f)
				lv_proc = 0.05f;
			else if(lv_proc > 1.0f)
				lv_proc = 1.0f;
				
			GetComponent<Text>().text = lv.ToString();
			bar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100*lv_proc);
		}
		
		int yr = System.DateTime.Now.Year;
		int mn = System.DateTime.Now.Month;
		
		if(mn > 10)
			season.text = "SEASON\n<b>20" + (yr-2000) + "/" + (yr-1999) + "</b>";
		else
			season.text = "SEASON\n<b>20" + (yr-2001) + "/" + (yr-2000) + "</b>";
	}
}
