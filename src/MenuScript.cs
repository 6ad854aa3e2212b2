/*
 * Holds the handlers that UIScript buttons call by name through Invoke. They toggle the dialog,
 * save and load through Game.instance, drop a copy of the Capsule near the player, and make the
 * player jump.
 */
using UnityEngine;

public class MenuScript : UIScript {

    void NewGameClick()
    {
        Utils.playSound("sDialog", false);
        Utils.toggleDialog();
    }

    void SaveGameClick()
    {
        Game.instance.save();
        Utils.playSound("sDialog", false);
    }

    void LoadGameClick()
    {
        Game.instance.load();
        Utils.playSound("sDialog", false);
    }

    void PillowClick()
    {
        Utils.playSound("sDrop", false);
        GameObject capsule = GameObject.Find("Capsule");
        GameObject player = GameObject.Find("Player");
        if (capsule != null)
        {
            // Random.Range with int arguments returns -3 to 2, so the copy lands within a few
            // units of the player on x and z.
            Instantiate(capsule, player.transform.position + new Vector3(Random.Range(-3, 3), 0, Random.Range(-3, 3)), Quaternion.identity);
        }
    }

    void JumpClick()
    {
        GameObject player = GameObject.Find("Player");
        Utils.playSound("sJump", false);
        MainRoom mainroom = player.GetComponent<MainRoom>();
        if (mainroom.isGrounded)
        {
            // A jump is started only when MainRoom reports the player grounded.
            mainroom.jumpY = 40;
        }
    }
}
