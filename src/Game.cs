/*
 * Holds the persistent game state as a singleton that survives scene loads: resource counts,
 * upgrade flags, tutorial texts and the achievement list. On the first Awake it sets up audio,
 * resolution and frame rate, shows a loading dialog and schedules WakeUp two seconds later. WakeUp
 * swaps cameras, starts music and begins a once-per-second UpdateCoins tick. That tick turns
 * resources into coins, reveals purchase panels at price thresholds and awards achievements
 * through one shared panel. Update handles global keys for reload, fullscreen, quit and scene
 * switching, and save and load store the player position in a binary file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class Game : MonoBehaviour {

    /// <summary>
    /// Set by the first Game to wake; ButtonScript, MenuScript and UIScript reach this state
    /// through it.
    /// </summary>
    public static Game instance;
    public GameObject camera1;
    public GameObject camera2;
    /// <summary>
    /// Overwritten every frame in Update with the current screen size, so Inspector values are not
    /// kept.
    /// </summary>
    [HideInInspector]
    public float screenWidth;
    [HideInInspector]
    public float screenHeight;
    [SerializeField]
    bool fullScreen;

    public GUISkin customSkin;

    /// <summary>
    /// Reference resolution that UIScript multiplies its 0..1 layout fractions by and scales
    /// against the real screen.
    /// </summary>
    public float originalWidth = 1366;
    public float originalHeight = 768;

    /// <summary>
    /// These counts feed the per-second income in UpdateCoins; bird also drives the resident
    /// achievements.
    /// </summary>
    public int wood;
    public int pillow;
    public int bird;
    public int coins;

    /// <summary>
    /// The _available flags record that a purchase panel was already revealed, so each is shown
    /// only once even after buying hides it.
    /// </summary>
    public bool tractor;
    public bool tractor_available;

    public bool line;
    public bool line_available;

    public GameObject menu;
    public GameObject dialog;
    public bool firstDialog = true;
    public bool loading = true;

    public string[] texts;

    public int fps = 60;

    [SerializeField]
    bool soundOn = true;

    public List<Achievement> achievements = new List<Achievement>();

    // Use this for initialization
    void Awake()
    {
        // Keeps a single instance: the first one survives scene loads and runs setup once, and any
        // later copy, such as one from a reloaded scene, destroys itself.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            firstTimeCode();
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }

    }

    void firstTimeCode()
    {
        // When the serialized soundOn is off, pausing the listener and zeroing its volume silences
        // all audio.
        if (!soundOn)
        {
            AudioListener.pause = true;
            AudioListener.volume = 0;
        }
        screenWidth = 1366;
        screenHeight = 768;
        // The start size is fixed at 1366x768, the same as originalWidth and originalHeight.
        Screen.SetResolution((int)screenWidth, (int)screenHeight, fullScreen);
        Application.targetFrameRate = fps;

        Utils.toggleDialog(true, "Loading...");

        // WakeUp shows texts[0] as the first dialog page.
        texts = new string[5];
        texts[0] = "Well, it seems like you're stuck on this freezing island.\nI guess we might as well make do with what we have.\n\nFirst, send off the delivery bird to advertise and bring residents to the island.";
        texts[1] = "Then Chop down trees to build shelters for residents.\n\nCollect pillows to keep residents warm by pushing them into the tent.";
        texts[2] = "Happy residents will work and rake in coins which you can use to purchase and upgrade tools to bring in more coins!\n\nEach worker makes 1 coin per second; make them happy to make more!";
        texts[3] = "Oh! Before I forget, Controls are...\n\nArrow keys: Move\t\tSpacebar: Talk and Chop\t\tCtrl: Jump";
        texts[4] = string.Empty;

        //initialize achievement list
        achievements.Add(new Achievement("Rookie Chopper", "Chopped 100 wood.", false));
        // ShowAchievement looks entries up by exact name, so these strings must match the ones
        // used in UpdateCoins; each starts with done false.
        achievements.Add(new Achievement("Paper Waster", "Chopped 500 wood.", false));
        achievements.Add(new Achievement("Tree Killer", "Chopped 1000 wood.", false));
        achievements.Add(new Achievement("Forest Fire", "Chopped 2000 wood.", false));
        achievements.Add(new Achievement("New Home", "First resident moved in.", false));
        achievements.Add(new Achievement("Roommates", "10 residents moved in.", false));
        achievements.Add(new Achievement("Community Work", "25 residents moved in.", false));
        achievements.Add(new Achievement("Small Company", "40 residents moved in.", false));
        achievements.Add(new Achievement("Medium Company", "70 residents moved in.", false));
        achievements.Add(new Achievement("Large Company", "100 residents moved in.", false));
        achievements.Add(new Achievement("Enough for a Charity", "Gathered 100 pillows.", false));
        achievements.Add(new Achievement("Pillow Store", "Gathered 500 pillows.", false));
        achievements.Add(new Achievement("Pillow Warehouse", "Gathered 800 pillows.", false));
        achievements.Add(new Achievement("Pillow Stadium", "Gathered 1000 pillows.", false));
        achievements.Add(new Achievement("Pennies", "Made 100 coins.", false));
        achievements.Add(new Achievement("Bills", "Made 500 coins.", false));
        achievements.Add(new Achievement("Thousand Dollar Club", "Made 1000 coins.", false));
        achievements.Add(new Achievement("Scholarship", "Made 2000 coins.", false));
        achievements.Add(new Achievement("Tuition", "Made 5000 coins.", false));





        // Invokes WakeUp by name after 2 seconds, keeping the Loading... dialog up until then.
        Invoke("WakeUp", 2);
    }

    // Call to wake from loading and start game
    public void WakeUp()
    {
        // Moves the gameplay camera to where the loading camera was, but only if that camera is
        // still active, so a repeated call leaves the cameras alone.
        if (camera1.activeSelf)
        {
            camera1.SetActive(false);
            camera2.transform.position = camera1.transform.position;
            camera2.SetActive(true);
        }
        Utils.playSound("sMusic", true);
        loading = false;
        Utils.toggleDialog(true, texts[0]);
        // Starts the income tick now and repeats it every second.
        InvokeRepeating("UpdateCoins", 0, 1);
    }

    void ShowAchievement(string name)
    {
        Achievement found = achievements.Find(x => x.name == name);
        // The done flag makes each achievement show at most once; unknown names are ignored. While
        // the panel still shows one, another waits for a later tick instead of replacing it.
        if(found!= null && !found.done && GameObject.Find("PanelAchieve").GetComponent<CanvasGroup>().alpha == 0)
        {
            found.done = true;
            GameObject panel = GameObject.Find("PanelAchieve");
            // Puts the bold name on its own line above the description, using rich text in the
            // Text component.
            panel.GetComponentInChildren<Text>().text = "<b>"+found.name+"</b>\n" + found.desc;
            panel.GetComponent<Animator>().SetTrigger("achieve");
            // Alpha 1 marks the panel as busy. AchievementScript sets it back to 0 near the end of
            // the Animating state, which frees the panel for the next achievement.
            panel.GetComponent<CanvasGroup>().alpha = 1;
            
        }
    }


    void UpdateCoins()
    {
        // Income per tick is birds times the multiplier, plus 1% of wood and 1% of pillows, each
        // truncated separately. For example, with bird 5, the tractor bought, wood 250 and pillow
        // 99, the tick adds 5*2 + 2 + 0 = 12 coins.
        int multiplier = 1;
        if (tractor)
        {
            multiplier = 2;
        }
        coins += (bird * multiplier) + (int)(wood * .01f) + (int)(pillow * .01f);

        // Concatenating with string.Empty turns the count into the coin label's text.
        GameObject.Find("TextCoin").GetComponent<Text>().text = string.Empty + coins;
        // Reveals the tractor panel once the total first reaches its 1000 price; the flag stops it
        // from reappearing after a purchase hides it.
        if (!tractor_available && coins >= 1000)
        {
            GameObject PanelTractor = GameObject.Find("PanelTractor");
            PanelTractor.GetComponent<CanvasGroup>().alpha = 1;
            PanelTractor.GetComponent<CanvasGroup>().interactable = true;
            tractor_available = true;
        }
        if(!line_available && coins >= 1500)
        {
            GameObject PanelLine = GameObject.Find("PanelLine");
            PanelLine.GetComponent<CanvasGroup>().alpha = 1;
            PanelLine.GetComponent<CanvasGroup>().interactable = true;
            line_available = true;
        }

        //check achievements
        if (wood >= 2000)
        {
            // Only the highest tier reached is tried on each tick. A tier passed over between
            // ticks, for example wood jumping from 90 to 600, is not tried while the count stays
            // above it. A tier skipped because the panel was busy is tried again on later ticks.
            ShowAchievement("Forest Fire");
        }
        else if (wood >= 1000)
        {
            ShowAchievement("Tree Killer");
        }
        else if (wood >= 500)
        {
            ShowAchievement("Paper Waster");
        }
        else if (wood >= 100)
        {
            ShowAchievement("Rookie Chopper");
        }

        // Bird thresholds map to the residents-moved-in achievements.
        if (bird >= 100)
        {
            ShowAchievement("Large Company");
        }
        else if (bird >= 70)
        {
            ShowAchievement("Medium Company");
        }
        else if (bird >= 40)
        {
            ShowAchievement("Small Company");
        }
        else if (bird >= 25)
        {
            ShowAchievement("Community Work");
        }
        else if (bird >= 10)
        {
            ShowAchievement("Roommates");
        }
        else if (bird >= 1)
        {
            ShowAchievement("New Home");
        }

        if (pillow >= 1000)
        {
            ShowAchievement("Pillow Stadium");
        }
        else if (pillow >= 800)
        {
            ShowAchievement("Pillow Warehouse");
        }
        else if (pillow >= 500)
        {
            ShowAchievement("Pillow Store");
        }
        else if (pillow >= 100)
        {
            ShowAchievement("Enough for a Charity");
        }

        // Coin tiers test the running total after this tick's income, so spending can drop the
        // total back below a tier.
        if (coins >= 5000)
        {
            ShowAchievement("Tuition");
        }
        else if (coins >= 2000)
        {
            ShowAchievement("Scholarship");
        }
        else if (coins >= 1000)
        {
            ShowAchievement("Thousand Dollar Club");
        }
        else if (coins >= 500)
        {
            ShowAchievement("Bills");
        }
        else if (coins >= 100)
        {
            ShowAchievement("Pennies");
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so that F11 keeps the current window size when it toggles
        // fullscreen.
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        if(Input.GetKeyDown(KeyCode.F5))
        {
            // F5 destroys every GameObject, including this persistent one, before loading scene
            // index 0.
            foreach(GameObject go in FindObjectsOfType<GameObject>())
            {
                Destroy(go);
            }
            Application.LoadLevel(0);
        }
        if(Input.GetKeyDown(KeyCode.F11))
        {
            fullScreen = !fullScreen;
            Screen.SetResolution((int)screenWidth, (int)screenHeight, fullScreen);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // R and T load the scenes named Main and Second, and this object persists across both.
        if(Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel("Main");
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            Application.LoadLevel("Second");
        }
    }

    /// <summary>
    /// Writes only the player position, as three floats in x, y, z order, to Game.sav in the
    /// working directory, replacing any earlier file.
    /// </summary>
    public void save()
    {
        SaveGame data = new SaveGame();
        data.position = new MyVector3(GameObject.Find("Player").transform.position);
        using (BinaryWriter writer = new BinaryWriter(File.Create("Game.sav")))
        {
            writer.Write(data.position.x);
            writer.Write(data.position.y);
            writer.Write(data.position.z);
        }
    }
    public void load()
    {
        SaveGame data = new SaveGame();
        // Reads the floats back in the same x, y, z order that save wrote them; File.Open throws
        // if Game.sav does not exist.
        using (BinaryReader reader = new BinaryReader(File.Open("Game.sav", FileMode.Open)))
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();
            data.position = new MyVector3(new Vector3(x, y, z));
        }
        GameObject.Find("Player").transform.position = data.position.getVector3();
    }

    /// <summary>
    /// Entry in the achievement list; ShowAchievement sets done once the entry has been displayed.
    /// </summary>
    public class Achievement
    {
        public string name;
        public string desc;
        public bool done;

        public Achievement(string name, string desc, bool done)
        {
            this.name = name;
            this.desc = desc;
            this.done = done;
        }
    }
}

/// <summary>
/// Holds the saved data; save and load copy its fields by hand through BinaryWriter and
/// BinaryReader.
/// </summary>
[System.Serializable]
class SaveGame
{
    public MyVector3 position;
}

/// <summary>
/// Plain x, y, z copy of a Vector3, turned back into one by getVector3.
/// </summary>
[System.Serializable]
class MyVector3
{
    public float x;
    public float y;
    public float z;

    public MyVector3(Vector3 vector3)
    {
        this.x = vector3.x;
        this.y = vector3.y;
        this.z = vector3.z;
    }

    public Vector3 getVector3()
    {
        return new Vector3(x, y, z);
    }
}
