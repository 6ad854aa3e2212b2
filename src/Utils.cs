/*
 * Static helpers that find scene objects by name to play or query their audio, show or hide the
 * shared dialog and set its text, and change the IMGUI alpha.
 */
using UnityEngine;

public class Utils {
	public static void playSound(string soundname,bool loop=false) {
		GameObject sound = GameObject.Find (soundname);

		sound.audio.loop =  loop;
		if (loop) {
			sound.audio.Play();
		}
		else {
			sound.audio.PlayOneShot(sound.audio.clip);
		}
	}
	public static bool isPlaying(string soundname) {
		GameObject sound = GameObject.Find (soundname);
		return sound.audio.isPlaying;
	}
	public static void  toggleDialog(bool? visible = null , string dialogtext=null) {
		Game game = Game.instance;
		// A null visible flips the dialog's current state, while true or false sets it directly.
		if (visible == null) {
			game.dialog.SetActive (!game.dialog.activeSelf);
		} else {
			game.dialog.SetActive((bool)visible);
		}
		if (dialogtext!=null){
			DialogScript dg = game.dialog.GetComponent<DialogScript>();
			MyLabel ml = dg.labels.Find((x) => x.name == "Background");
			ml.text = dialogtext;
		}

	}

	public static void setGUIAlpha(float alpha) {
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;
	}
}
