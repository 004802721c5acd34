using UnityEngine;
using UnityEngine.UI;

public class multiTime : MonoBehaviour {

	Text txt;


	// Use this for initialization
	void Start () {
		// Without a multiplayer game the text is disabled, which also stops Update from using
		// server._this.
		if(server._this == null || !server._this.bMultiGame){
			this.gameObject.SetActive(false);
		} else {
			txt = GetComponent<Text> ();
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// Negative time shows "Time ended", otherwise three decimals, e.g. 12.5 becomes "12.500".
		txt.text = (server._this.multiLeftTime < 0 ? "Time ended" : server._this.multiLeftTime.ToString ("F3"));
	
	}
}
