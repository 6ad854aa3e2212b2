/*
 * Buys upgrades from the coin total on Game.instance: each click method checks and deducts its
 * price, hides and disables its panel, and sets a flag on Game. Game.UpdateCoins shows these
 * panels when coins first reach each price.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClickLine()
    {
        int cost = 1500;
        if(Game.instance.coins < cost)
        {
            return;
        }
        Game.instance.coins -= cost;
        GameObject PanelLine = GameObject.Find("PanelLine");
        PanelLine.GetComponent<CanvasGroup>().alpha = 0;
        PanelLine.GetComponent<CanvasGroup>().interactable = false;
        Game.instance.line = true;
    }

    public void ClickTractor()
    {
        int cost = 1000;
        if (Game.instance.coins < cost)
        {
            return;
        }
        Game.instance.coins -= cost;
        GameObject PanelTractor = GameObject.Find("PanelTractor");
        PanelTractor.GetComponent<CanvasGroup>().alpha = 0;
        PanelTractor.GetComponent<CanvasGroup>().interactable = false;
        // Game.UpdateCoins reads this flag to double the per-bird coin income.
        Game.instance.tractor = true;
    }

    public void print(string loadlevel)
    {
        Debug.Log("hello");
    }
}
