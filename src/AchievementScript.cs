using UnityEngine;

public class AchievementScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Animating"))
        {
            // Hides the panel just before the clip ends; ShowAchievement sets alpha back to 1 for
            // the next one.
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= .99)
            {
                GetComponent<CanvasGroup>().alpha = 0;
            }
        }
	}
}
