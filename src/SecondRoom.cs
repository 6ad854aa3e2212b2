using UnityEngine;

public class SecondRoom : MonoBehaviour {
	private Game game;
	// Use this for initialization
	void Start () {
		game = Game.instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		// Depends on Start having cached Game.instance before the first GUI pass.
		GUI.skin = game.customSkin;
		//Button on the left side of the screen
		if (GUI.Button (new Rect(0.01f*game.screenWidth, 0.01f*game.screenHeight, 0.2f*game.screenWidth, 0.1f*game.screenHeight), "Visit Homepage")) {
			Application.OpenURL("http://homepage.example");
		}
	}
}
