/*
 * Moves the player each frame from arrow keys or touch, adds a vertical jump speed that gravity
 * pulls down, and turns the player toward the last direction chosen. Space steps through the
 * shared text array as dialog. When the opening dialog ends, camera1 is moved to camera2's
 * position and switched on, and the first-dialog flag is cleared. Start caches scene objects and
 * schedules repeated spawns of prefabs from the objects list around the player, and collisions
 * push rigidbodies sideways.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



[RequireComponent(typeof(CharacterController))]

public class MainRoom : MonoBehaviour {
	Game game;
	GameObject player;
	GameObject cam;
	bool moving = false;
	float zoom;
	float currx = 0;
	float currz = 1;
	Vector3 playerToCam;
	/// <summary>
	/// Next entry of game.texts to show; both dialog branches in Update share it and reset it to 0
	/// after the last entry.
	/// </summary>
	private int index = 1;

	[HideInInspector]
	public float jumpY = 0;
	[HideInInspector]
	public bool isGrounded  = false;
	float distToGround;

	public List<GameObject> objects;

	// Use this for initialization
	void Start () {
		game=Game.instance;
		player = GameObject.Find ("Player");
		cam = GameObject.Find ("Camera");
		playerToCam = cam.transform.position - player.transform.position;
		moving = false;
		currx = 0;
		currz = 1;
		
		player.animation.wrapMode = WrapMode.Loop;
		player.animation.Play ("Walk");
		// Half the collider's height, so a ray from the centre reaches the collider's bottom at
		// this length.
		distToGround = player.collider.bounds.extents.y;

		// Each interval is drawn once with the integer overload, so it is 1 to 9 seconds for
		// pillows and 1 to 4 for trees, fixed for the whole run; the first spawn is immediate.
		InvokeRepeating ("SpawnPillow", 0f, Random.Range (1, 10));
		InvokeRepeating ("SpawnTree", 0f, Random.Range (1, 5));
	}

	public void SpawnPillow () {
		// When no prefab has this name, Find returns null and nothing spawns.
		GameObject pillow = objects.Find(x => x.name == "CapsulePrefab");
		if(pillow != null) {
			Instantiate (pillow, player.transform.position+new Vector3(Random.Range(-50,50),0,Random.Range(-50,50)), Quaternion.identity);
		}
	}

	public void SpawnTree () {
		GameObject tree = objects.Find(x => x.name == "TreePrefab");
		if(tree != null) {
			// Trees sit at a fixed height, within -10 to 9 units of the player on x and z.
			Instantiate (tree, new Vector3(player.transform.position.x, -2.263f, player.transform.position.z)+new Vector3(Random.Range(-10,10),0,Random.Range(-10,10)), Quaternion.identity);	}
	}
	
	// Update is called once per frame
	void Update () {

		string[] desc=game.texts;

		// After the opening dialog, Space only advances text within 5 units of "scorpanim".
		if (!game.firstDialog) {
			if(Input.GetKeyDown (KeyCode.Space)){
				if(Vector3.Distance(GameObject.Find("Player").transform.position, GameObject.Find("scorpanim").transform.position)<5)
				{Utils.playSound ("sDialog", false);
					// Shows desc[index] and then increments it; with 3 texts and index 1, two
					// presses show entries 1 and 2, and the second one closes the dialog.
					Utils.toggleDialog(true, desc[index++]);
					
					if (index >= desc.Length) {
						Utils.toggleDialog (null, null);
						index = 0;
					}
				}
			}
		}

		// The opening dialog ignores Space while game.loading is set.
		if (Input.GetKeyDown (KeyCode.Space) && game.firstDialog && !game.loading) {
			Utils.playSound ("sDialog", false);
			Utils.toggleDialog (true, desc [index++]);
			
			if (index >= desc.Length) {
				Utils.toggleDialog (null, null);
				game.camera1.transform.position = game.camera2.transform.position;
				game.camera1.SetActive (true);
				game.camera2.SetActive (false);
				game.firstDialog = false;
				index = 0;

			}
		}
		if (Input.GetKeyDown (KeyCode.A)) {
			GameObject scorp = GameObject.Find ("scorpanim");
			scorp.GetComponent<Animator> ().SetTrigger ("move");
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			GameObject scorp = GameObject.Find ("scorpanim");
			scorp.GetComponent<Animator> ().SetTrigger ("shake");

		}
		if (Input.GetKeyDown (KeyCode.K))
		{
			cam.GetComponent<RenderTexture>().enabled = !cam.GetComponent<RenderTexture>().enabled;

		}
		if (Input.GetKeyDown (KeyCode.LeftControl) || Input.GetKeyDown (KeyCode.RightControl)) {
			Utils.playSound("sJump",false);
		}

		// Five rays: one from each corner of the collider's horizontal footprint and one from its
		// centre, each reaching 0.5 past the collider's bottom; any hit counts as grounded.
		bool grounded1 = Physics.Raycast(player.transform.position + new Vector3(player.collider.bounds.extents.x, 0, player.collider.bounds.extents.z), -Vector3.up, distToGround+0.5f);
		bool grounded2 = Physics.Raycast(player.transform.position + new Vector3(-player.collider.bounds.extents.x, 0, - player.collider.bounds.extents.z), -Vector3.up, distToGround+0.5f);
		bool grounded3 = Physics.Raycast(player.transform.position + new Vector3(-player.collider.bounds.extents.x, 0, player.collider.bounds.extents.z), -Vector3.up, distToGround+0.5f);
		bool grounded4 = Physics.Raycast(player.transform.position + new Vector3(player.collider.bounds.extents.x, 0, - player.collider.bounds.extents.z), -Vector3.up, distToGround+0.5f);
		bool grounded5 = Physics.Raycast(player.transform.position, -Vector3.up, distToGround+0.5f);

		if (grounded1 || grounded2 || grounded3 || grounded4 || grounded5)
			isGrounded = true;
		else
			isGrounded = false;

		if (Input.GetKeyDown (KeyCode.LeftControl) || Input.GetKeyDown (KeyCode.RightControl)) {
		

						if (isGrounded == true) {

			Utils.playSound ("sJump", false);
				jumpY = 40;
			}

			}

		// A jump starting at 40 reaches 0 after 0.4 s; clamping at the ground stops the downward
		// speed from building while standing.
		jumpY -= 100 * Time.deltaTime;					
		if (isGrounded == true && jumpY < 0) {
			jumpY = 0;
		}


		moving = false;
		float speed = 10;
		float x = 0;
		float z = 0;
		GameObject.Find ("TextWood").GetComponent<Text> ().text = "" + game.wood;

		GameObject.Find ("TextPillow").GetComponent<Text> ().text = "" + game.pillow;

		GameObject.Find ("TextBird").GetComponent<Text> ().text = "" + game.bird;

		foreach (var touch in Input.touches) {
			if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {	

				// The touch offset from the screen centre is normalized, and a component beyond
				// 0.4 picks an axis: (-300,100) gives about (-0.95,0.32), so x = 1, the same as
				// LeftArrow.
				Vector2 v = new Vector2 (touch.position.x-Screen.width/2f, touch.position.y-Screen.height/2f);
				v.Normalize ();
				if (v.x <= -0.4) {
					moving = true;
					x = 1;
					currx = x;
					currz = 0;
				} else if (v.x >= 0.4) {
					moving = true;
					x = -1;
					currx = x;
					currz = 0;
				}
				if (v.y <= -0.4) {
					moving = true;
					z = 1;
					currx = 0;
					currz = z;
				}
				if (v.y >= 0.4) {
					moving = true;
					z = -1;
					currx = 0;
					currz = z;
				}
				
			}
		}
		
		// Arrow keys are ignored during the opening dialog, but touch is not.
		if (!game.firstDialog) {
			if (Input.GetKey (KeyCode.LeftArrow)) {
				moving = true;
				x = 1;
				currx = x;
				currz = 0;
				
			}
			if (Input.GetKey (KeyCode.RightArrow)) {
				moving = true;
				x = -1;
				currx = x;
				currz = 0;
			}
			if (Input.GetKey (KeyCode.UpArrow)) {
				moving = true;
				z = -1;
				currx = 0;
				currz = z;
			}
			if (Input.GetKey (KeyCode.DownArrow)) {
				moving = true;
				z = 1;
				currx = 0;
				currz = z;
			
			}

		}
		{	
			
			Vector3 direction = new Vector3 (x, 0, z);
			// Normalizing keeps diagonal speed at 10; a zero vector stays zero.
			direction.Normalize ();
			player.GetComponent<CharacterController> ().Move (direction * speed * Time.deltaTime + new Vector3(0,jumpY,0)*Time.deltaTime);


			{
				// currx and currz persist between frames, so an idle player keeps facing the last
				// direction, starting at (0,0,1).
				Quaternion rotation = Quaternion.LookRotation(new Vector3(currx, 0, currz));
				player.transform.rotation = Quaternion.Lerp(player.transform.rotation, rotation, Time.deltaTime*12);
				
				if(Input.GetAxis("Mouse ScrollWheel") > 0f )
				{
					zoom--;
				}
				
				if(Input.GetAxis("Mouse ScrollWheel") < 0f )
				{
					zoom++;
				}
				
				// Idle freezes the looping Walk clip at speed 0 instead of stopping it.
				if (moving) {
					player.animation["Walk"].speed = 2.5f;
				} else {
					player.animation["Walk"].speed = 0;
				}
				
				
			}
		}

	}

	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		float pushPower=20f;
		Rigidbody body = hit.collider.attachedRigidbody;
		if (body == null || body.isKinematic)
			return;
		// The vertical part of the movement is dropped, and the body's velocity is replaced rather
		// than added to.
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
		body.velocity=pushDir*pushPower;
	}
	
}
