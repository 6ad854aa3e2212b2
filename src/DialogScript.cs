/*
 * Adds nothing to UIScript and draws only what its lists configure.
 */
using UnityEngine;

public class DialogScript : UIScript {

}
