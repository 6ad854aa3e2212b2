/*
 * Handles chopping this tree: pressing Space within 5 units of Player, once the first dialog is
 * over, adds wood and shows the saw and a +number marker above the tree. Every third press
 * triggers the fall, and the tree is destroyed when that animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreeScript : MonoBehaviour {
	public int chopped ;
	public GameObject saw;
	// Use this for initialization
	void Start () {
		chopped = 0;
	}
	
	// Update is called once per frame
	void Update () {
		AnimatorStateInfo currentState = this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		if(currentState.IsName("Falling")) {
			// A normalizedTime of 1 or more means the Falling clip has played through once, so the
			// shared saw is moved up to height 50 before the tree is removed.
			if (this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime>=1) {
				GameObject.Find("sawContainer").transform.position = new Vector3(0,50,0);
				DestroyObject(this.gameObject);
			}
			return;
		}
		if(Input.GetKeyDown(KeyCode.Space) && !Game.instance.firstDialog && Vector3.Distance(GameObject.Find("Player").transform.position,transform.position)<5){
			if (!Utils.isPlaying("sSaw")) {
				Utils.playSound("sSaw");
			}
			chopped = chopped+1;
			GameObject saws = GameObject.Find("sawContainer");
			saws.transform.position = new Vector3(this.transform.position.x,this.transform.position.y+5,this.transform.position.z);
			saws.GetComponentInChildren<Animator>().SetTrigger("chop");
			GameObject plus = GameObject.Find ("PlusCanvas");
			plus.transform.position = new Vector3(this.transform.position.x,this.transform.position.y+5,this.transform.position.z);
			plus.GetComponent<Animator>().SetTrigger("appear");
			int number = 5;
			// For example, each press adds 5 wood, or 10 when Game.instance.line is true.
			if (Game.instance.line) {
				number = 10;
			}
			Game.instance.wood += number;
			plus.GetComponentInChildren<Text>().text = "+"+number;
			if(chopped ==3) {
				if (!Utils.isPlaying("sDrop")) {
					Utils.playSound("sDrop");
				}
				chopped = 0;
				this.GetComponent<Animator>().SetTrigger("fall");
			}
		}
	}
}
