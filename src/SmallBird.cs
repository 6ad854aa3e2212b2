/*
 * When the object named "Player" enters the trigger, starts the parent's fly animation, adds 1 to
 * 9 birds to Game.instance, and shows the amount 5 units above the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallBird : MonoBehaviour {
	
	// Use this for initialization
	int flight=0;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

		
		void OnTriggerEnter (Collider other)
		{
		if (other.gameObject.name=="Player"){
			flight++;
			if(flight>=0)
			{
				flight = 0;
				GetComponentInParent<Animator>().SetTrigger("fly");
				int wylosowanapaczka = Random.Range (1, 10);
			
				Game.instance.bird += wylosowanapaczka;


				GameObject plus = GameObject.Find ("PlusCanvasBird");
				plus.GetComponentInChildren<Text>().text = "+"+wylosowanapaczka;
				plus.transform.position = new Vector3(other.transform.position.x, other.transform.position.y+5, other.transform.position.z);


				plus.GetComponent<Animator>().SetTrigger("appear");


			}
		}
	}
}
