using UnityEngine;

public class OpeningScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Reaches 1 once the clip on the first layer has played through once.
	    if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            Application.LoadLevel("Main");
        }
	}
}
