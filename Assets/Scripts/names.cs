/*
 * Edits one entry, found by index, in either the shared team list or the contest list, as chosen
 * by team. Start reads the entry's CPU flag and, for contestants only, its difficulty. OnEnable
 * refills the name field each time the object becomes active. toggleCpu, saveName and diffChange
 * write each change to both the in-memory list entry and PlayerPrefs, under a key made of a prefix
 * plus index.
 */
using UnityEngine;
using UnityEngine.UI;

public class names : MonoBehaviour {

	public int index;
	public bool team;

	public Sprite cpuSprite;
	public Sprite userSprite;
	public InputField nameTxt;
	public Image cpuImg;
	public Text diffTxt;


	string[] diffs = {"BEGINNER", "EASY", "NORMAL", "HARD", "INSANE"};
	int thisDiff;
	
	bool isCpu = true;

	// Use this for initialization
	void Start () {

		if (!team) {
			int pos = results.contestList.FindIndex (x => x.index == index);
			thisDiff = results.contestList[pos].diff;
			diffTxt.text = diffs[thisDiff];
			isCpu = !results.contestList[pos].player;
		} else {
			int pos = results.teamsList.FindIndex (x => x.index == index);
			isCpu = !results.teamsList[pos].player;
		}


		cpuVis ();
	}

	void OnEnable(){
		if (!team) {
			int pos = results.contestList.FindIndex (x => x.index == index);
			nameTxt.text = results.contestList[pos].name;
		} else {
			int pos = results.teamsList.FindIndex (x => x.index == index);
			nameTxt.text = results.teamsList[pos].name;
		} 
	}
	
	public void toggleCpu () {

		if (team) {
			int pos = results.teamsList.FindIndex (x => x.index == index);

			// Only teams with an index below 20 can be switched; the others keep their CPU flag.
			if (index < 20) {
				isCpu = !isCpu;
				cpuVis ();
				// Saved as 1 for CPU and 0 for a human, while the list entry stores the inverse as
				// player.
				PlayerPrefs.SetInt ("teamCPU" + index.ToString (), (isCpu ? 1 : 0));
				results.teamsList [pos].player = !isCpu;
			}
		} else {
			int pos = results.contestList.FindIndex (x => x.index == index);
		
			// Only contestants with an index below 79 can be switched.
			if (index < 79) {
				isCpu = !isCpu;
				cpuVis ();
				PlayerPrefs.SetInt ("playerCPU" + index.ToString (), (isCpu ? 1 : 0));
				results.contestList [pos].player = !isCpu;
			}
		}
	}
	
	public void saveName () {
		if (team) {
			int pos = results.teamsList.FindIndex (x => x.index == index);
			PlayerPrefs.SetString ("teamNm" + index.ToString (), nameTxt.text);
			results.teamsList [pos].name = nameTxt.text;
		} else {
			int pos = results.contestList.FindIndex (x => x.index == index);
			PlayerPrefs.SetString ("playerNm" + index.ToString (), nameTxt.text);
			results.contestList [pos].name = nameTxt.text;
		}

	}

	public void diffChange () {
		if (!team) {

			// Cycles through the five labels, so from 4 (INSANE) it wraps back to 0 (BEGINNER).
			thisDiff++;
			if(thisDiff > 4){
				thisDiff = 0;
			}

			diffTxt.text = diffs[thisDiff];
		
			int pos = results.contestList.FindIndex (x => x.index == index);
			results.contestList [pos].diff = thisDiff;
			PlayerPrefs.SetInt ("playerDiff" + index.ToString (), thisDiff);
		}
	}
	
	void cpuVis(){
		if (isCpu) {
			cpuImg.sprite = cpuSprite;
		} else {
			cpuImg.sprite = userSprite;
		}
	}
}
