// The host's part: each level's objects, built in code with the names, components and inspector
// values that the scripts look up, as the engine's scene files would hold them. No art: a blank
// shader, clips with lengths only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Keyed by object name, so a second button with the same name replaces the first one's action.
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    // A click on a UI button calls the ButtonScript method wired to it, while its CanvasGroup is interactable.
    public static void Click(string name)
    {
        GameObject button = GameObject.Find(name);
        // Does nothing when no active object has this name, when no action is registered, or when
        // a parent group is not interactable. No group at all counts as interactable.
        if (button != null && buttons.TryGetValue(name, out Action click) && button.GetComponentInParent<CanvasGroup>() is not { interactable: false }) click();
    }

    public static void BuildOpening()
    {
        GameObject opening = Make("Opening");
        // The Opening state lasts 3 s, and Main is loaded after that.
        Host.Animator(opening, "Opening", 3);
        Host.Add<OpeningScript>(opening);
    }

    public static void BuildSecond() => Host.Add<SecondRoom>(Make("SecondRoom"));

    public static void BuildMain()
    {
        GameObject game = Make("Game"), camera = Make("Camera", 0, 10, 15, game), dialogCamera = Make("DialogCamera", 0, 10, 15, game),
            dialog = Make("Dialog", parent: game), menu = Make("Menu", parent: game), player = Make("Player", 0, 1, 0);
        Game g = Host.Add<Game>(game);
        (g.customSkin, g.fps, g.camera1, g.camera2, g.dialog, g.menu) = (new GUISkin(), 60, camera, dialogCamera, dialog, menu);
        Host.Add<Camera>(camera);
        Host.Add<RenderTexture>(camera).renderShader = new Shader();
        Host.Add<CameraFollow>(camera).target = player.transform;
        Host.Add<Camera>(dialogCamera);
        // The dialog camera starts off and is switched on while a dialog is shown.
        dialogCamera.SetActive(false);
        Host.Add<DialogScript>(dialog).labels.Add(new MyLabel { name = "Background", x = .1f, y = .6f, width = .8f, height = .35f, fontSize = 20 });
        MenuScript menuScript = Host.Add<MenuScript>(menu);
        // Both arrays must stay the same length and in matching order: button i calls handlers[i].
        string[] names = { "New Game", "Save", "Load", "Pillow", "Jump" }, handlers = { "NewGameClick", "SaveGameClick", "LoadGameClick", "PillowClick", "JumpClick" };
        for (int i = 0; i < names.Length; i++)
            menuScript.buttons.Add(new MyButton { name = names[i], text = names[i], method = handlers[i], x = .01f + .11f * i, y = .01f, width = .1f, height = .05f });
        menuScript.textfields.Add(new MyText { name = "Name", text = "", x = .6f, y = .01f, width = .2f, height = .05f });

        // Prefabs are built like scene objects and then handed to Host.Prefab. Their copies are
        // named with "(Clone)".
        GameObject capsulePrefab = Pillow("CapsulePrefab", 0, 1, 0), treePrefab = Tree("TreePrefab", 0);
        Host.Prefab(capsulePrefab);
        Host.Prefab(treePrefab);
        Host.Box<CharacterController>(player, new Vector3(1, 2, 1));
        Host.Add<Animation>(player);
        Host.Add<MainRoom>(player).objects = new List<GameObject> { capsulePrefab, treePrefab };
        // The ground's top is at y = 0 (centre -0.5, height 1), so the 2-high player centred at y
        // = 1 stands on it.
        Host.Box<Collider>(Make("Ground", 0, -0.5f, 0), new Vector3(1000, 1, 1000));

        Host.Animator(Make("scorpanim", 0, 1, -10), "Idle", 1, ("move", "Move", 1), ("shake", "Shake", 1));
        foreach (string sound in new[] { "sMusic", "sDialog", "sJump", "sSaw", "sDrop" })
            Host.Add<AudioSource>(Make(sound)).clip = Host.Clip(sound == "sMusic" ? 60 : 1);
        foreach (string text in new[] { "TextWood", "TextPillow", "TextBird", "TextCoin" })
            Host.Add<Text>(Make(text)).text = "0";

        GameObject achieve = Make("PanelAchieve");
        Host.Animator(achieve, "Idle", 1, ("achieve", "Animating", 3));
        // The achievement panel starts invisible, so Program.Show skips its text until the alpha
        // is raised.
        Host.Add<CanvasGroup>(achieve).alpha = 0;
        Host.Add<AchievementScript>(achieve);
        Label(achieve, "TextAchieve", "");
        // Upgrade panels start invisible and not interactable, so Click ignores their buttons
        // until the panel is opened.
        Upgrade("PanelTractor", "ButtonTractor", "Tractor: 1000 coins", b => b.ClickTractor());
        Upgrade("PanelLine", "ButtonLine", "Line: 1500 coins", b => b.ClickLine());
        Button(Make("ButtonHello"), "Hello", b => b.print("Main"));

        foreach (string plus in new[] { "PlusCanvas", "PlusCanvasBird", "PlusCanvasPillow" })
        {
            // Plus canvases wait at height 50 until they are moved above what was earned.
            GameObject canvas = Make(plus, 0, 50, 0);
            Host.Animator(canvas, "Idle", 1, ("appear", "Appear", 1));
            Label(canvas, plus + "Text", "");
        }
        // The saw's container is what gets moved to a tree and back to (0, 50, 0).
        GameObject saw = Make("saw", 0, 50, 0, Make("sawContainer", 0, 50, 0));
        Host.Animator(saw, "Idle", 1, ("chop", "Chop", 0.5f));
        Host.Add<SawScript>(saw);

        Pillow("Capsule", 0, 1, 10);
        GameObject hall = Make("TownHall", 0, 2, 20);
        Host.Box<Collider>(hall, new Vector3(4, 4, 4), true);
        Host.Add<TownHall>(hall);
        GameObject bird = Make("Bird", -10, 1, 0), perch = Make("BirdTrigger", -10, 1, 0, bird);
        Host.Animator(bird, "Idle", 1, ("fly", "Flying", 2));
        Host.Box<Collider>(perch, new Vector3(2, 2, 2), true);
        Host.Add<SmallBird>(perch);
        GameObject carpet = Make("Carpet", 10, 1, 10);
        Host.Box<Collider>(carpet, new Vector3(2, 2, 6));
        Host.Add<CarpetCollide>(carpet);
        Tree("Tree", 10);
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.transform.parent = parent?.transform;
        return g;
    }

    static void Label(GameObject parent, string name, string text) => Host.Add<Text>(Make(name, parent: parent)).text = text;

    static GameObject Pillow(string name, float x, float y, float z)
    {
        GameObject pillow = Make(name, x, y, z);
        pillow.tag = "Capsule";
        Host.Add<Rigidbody>(pillow);
        Host.Box<Collider>(pillow, new Vector3(1, 2, 1));
        return pillow;
    }

    static GameObject Tree(string name, float x)
    {
        // Tree bases sit at y = -2.263. The saw container goes 5 above a tree, to y = 2.737.
        GameObject tree = Make(name, x, -2.263f, 0);
        Host.Animator(tree, "Standing", 1, ("fall", "Falling", 2));
        Host.Add<TreeScript>(tree);
        return tree;
    }

    static void Upgrade(string panel, string button, string text, Action<ButtonScript> click)
    {
        GameObject group = Make(panel);
        CanvasGroup canvasGroup = Host.Add<CanvasGroup>(group);
        (canvasGroup.alpha, canvasGroup.interactable) = (0, false);
        Button(Make(button, parent: group), text, click);
    }

    static void Button(GameObject button, string text, Action<ButtonScript> click)
    {
        ButtonScript script = Host.Add<ButtonScript>(button);
        Label(button, button.name + "Text", text);
        // The closure holds this button's own script, so the action still works after the name is
        // looked up again.
        buttons[button.name] = () => click(script);
    }
}
