/*
 * When an object tagged Capsule enters this trigger, pillow rises by 100, the PlusCanvasPillow
 * marker is moved 5 units above the object and plays its appear animation, and the object is
 * destroyed.
 */
using UnityEngine;

public class TownHall : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Capsule") {
			GameObject plus = GameObject.Find ("PlusCanvasPillow");
			plus.transform.position = new Vector3(other.transform.position.x,other.transform.position.y+5,other.transform.position.z);
			plus.GetComponent<Animator>().SetTrigger("appear");
			Game.instance.pillow+=100;
			Destroy(other.gameObject);
		}
	}
}
