using UnityEngine;
using System.Collections;

public class CarpetCollide : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
    void OnCollisionEnter(Collision collision) {
        print("collided with carpet");
    }



	/// <summary>
	/// Toggles the dialog twenty times, three seconds apart, about one minute in all.
	/// </summary>
	IEnumerator MyCoRoutine() {
		for(int i = 0; i < 20; ++i) {
			Utils.toggleDialog();
			yield return new WaitForSeconds(3);
		}
	}



	// Update is called once per frame
	void Update () {
	
	}
}
