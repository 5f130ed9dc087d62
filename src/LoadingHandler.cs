using UnityEngine;
using System.Collections;

public class LoadingHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Loads the game scene immediately; the LoadScene coroutine with its delay is not started
		// here.
		Application.LoadLevel ("Game_Play_Scene");
	}

	IEnumerator LoadScene() {
		yield return new WaitForSeconds (0.1f);
		Application.LoadLevel ("Game_Play_Scene");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
