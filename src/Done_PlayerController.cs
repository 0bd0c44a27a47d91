/*
 * Drives the player's ship: Update spawns shot prefabs while Fire1 is held, FixedUpdate drags the
 * ship toward a held mouse cursor and then clamps and tilts it, and OnTriggerEnter applies
 * pickups. Upgrade state lives on the shared Done_GameController.Instance, so pickups change
 * moreBullet, playerFireRate and cover there, and later Update calls read them back. Pickups
 * tagged Player1 to Player10 swap which entry of the controller's playerShip array is active and
 * move it to this ship's position. Each handled pickup destroys the object it collided with.
 */
using UnityEngine;

public class Done_PlayerController : MonoBehaviour
{
	public float speed;
	public float tilt;
	public Done_Boundary boundary;

	/// <summary>
	/// Shot prefabs indexed by the bullet tier; while the tier is at most 6 the array needs at
	/// least seven entries, and past that the last entry is fired.
	/// </summary>
	public GameObject[] shot;
	public Transform shotSpawn;

	/// <summary>
	/// Earliest Time.time at which the next shot may spawn.
	/// </summary>
	private float nextFire;



	/// <summary>
	/// Screen position of the ship captured when the mouse button goes down; only its z, the depth
	/// from the camera, is reused while dragging.
	/// </summary>
	Vector3 screenPoint;


    void Update ()
	{
		// Firing is throttled by nextFire: with playerFireRate 0.25, holding Fire1 spawns at most
		// one shot every 0.25 seconds.
		if (Input.GetButton("Fire1") && Time.time > nextFire) 
		{
            // Tiers 0 to 6 pick the matching shot prefab; higher tiers fall to the else branch and
            // reuse the last prefab.
            if (Done_GameController.Instance.moreBullet <= 6)
            {
				nextFire = Time.time + Done_GameController.Instance.playerFireRate;
				Instantiate(shot[Done_GameController.Instance.moreBullet], shotSpawn.position, shotSpawn.rotation);
				GetComponent<AudioSource>().Play ();

				// Tiers 4, 5 and 6 also set the controller's hazardCount to 12, 14 and 17; lower
				// tiers leave it as it is.
				if (Done_GameController.Instance.moreBullet == 4)
				{
					Done_GameController.Instance.hazardCount = 12;
				}
				else if(Done_GameController.Instance.moreBullet == 5)
				{
					Done_GameController.Instance.hazardCount = 14;

				}
				else if(Done_GameController.Instance.moreBullet == 6)
				{
					Done_GameController.Instance.hazardCount = 17;
				}
            }else
			{
				nextFire = Time.time + Done_GameController.Instance.playerFireRate;
				Instantiate(shot[shot.Length - 1], shotSpawn.position, shotSpawn.rotation);
				GetComponent<AudioSource>().Play ();
			}
		}
	}


	void FixedUpdate ()
	{
		
		// Records the ship's depth on the press so the drag below maps the cursor onto that same
		// depth plane.
		if (Input.GetMouseButtonDown(0)) {
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
				
		}
		//This button is pressed… do work
		if (Input.GetMouseButton(0)) {
			Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
				
			Vector3 cursorPosition = Camera.main.ScreenToWorldPoint(cursorPoint);
			// Y is forced to 0 so the ship stays on the play plane.
			Vector3 targetPosition = new Vector3(cursorPosition.x, 0.0f, cursorPosition.z);
				
			// Moves a fraction of the remaining gap each step; inside FixedUpdate Time.deltaTime
			// is the fixed step, so at 0.02 s the factor is 0.16 and the ship covers 16% of the
			// distance per step, capped at 1 so it never overshoots.
			float lerpFactor = Mathf.Min(Time.deltaTime * 8.0f, 1.0f);
			transform.position = Vector3.Lerp(transform.position, targetPosition, lerpFactor);
		}



		// Clamping runs after the drag so neither mouse input nor physics leaves the boundary box,
		// and y is reset to 0.
		GetComponent<Rigidbody>().position = new Vector3
		(
			Mathf.Clamp(GetComponent<Rigidbody>().position.x, boundary.xMin, boundary.xMax), 
			0.0f, 
			Mathf.Clamp(GetComponent<Rigidbody>().position.z, boundary.zMin, boundary.zMax)
		);

		// Rolls around z opposite to horizontal velocity: velocity.x 2 with tilt 4 gives -8
		// degrees.
		GetComponent<Rigidbody>().rotation = Quaternion.Euler (0.0f, 0.0f, GetComponent<Rigidbody>().velocity.x * -tilt);
	}


	void OnTriggerEnter(Collider other)
	{
		
		// Each pickup raises the bullet tier by one; the label shows tier + 1 up to tier 6 ("Max :
		// 7") and is left unchanged after that while the tier keeps counting.
		if (other.tag == "MoreBullet") 
		{
			Done_GameController.Instance.moreBullet++;

			if(Done_GameController.Instance.moreBullet < 7)
			{
				Done_GameController.Instance.maxText.text = "Max : " + (Done_GameController.Instance.moreBullet + 1);
			}



			Destroy (other.gameObject);
		}

		if(other.tag == "GetCover")
		{
			// Sets the shared cover flag and shows the first child; the ship swaps below read this
			// flag to show the same child on the newly active ship.
			Done_GameController.Instance.cover = true;
			transform.GetChild(0).gameObject.SetActive(true);
			Destroy(other.gameObject);
		}


		if(other.tag == "FireRate")
		{
			// Each pickup shortens the firing interval by 0.05 while it is above 0.1.
			if(Done_GameController.Instance.playerFireRate > 0.1f)
				Done_GameController.Instance.playerFireRate -= 0.05f;
			Destroy(other.gameObject);
		}

		// Player1 to Player10 select playerShip[0] to playerShip[9]: the chosen entry is activated
		// at this ship's position and gets its first child shown if cover is on, and every other
		// entry is deactivated. A tag whose index lies past the array's end leaves every entry
		// deactivated.
		if (other.tag == "Player1") 
		{
			// Captured once before the loop so the chosen ship lands exactly where this one stood.
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 0) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}

				

			Destroy (other.gameObject);

		}




		// Same swap as Player1, selecting playerShip[1].
		if (other.tag == "Player2") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 1) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}




		if (other.tag == "Player3") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 2) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}



		// Same swap, selecting playerShip[3].
		if (other.tag == "Player4") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 3) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}




		if (other.tag == "Player5") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 4) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}



		// Same swap, selecting playerShip[5].
		if (other.tag == "Player6") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 5) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}




		if (other.tag == "Player7") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 6) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}



		// Same swap, selecting playerShip[7].
		if (other.tag == "Player8") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 7) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}




		if (other.tag == "Player9") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 8) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}



		// Same swap, selecting playerShip[9]; the array needs ten entries for this tag to show a
		// ship.
		if (other.tag == "Player10") 
		{
			Vector3 playerPos = gameObject.transform.position;

			for (int i = 0; i < Done_GameController.Instance.playerShip.Length; i++) 
			{
				if (i == 9) 
				{
					
					if (Done_GameController.Instance.cover) 
					{
						Done_GameController.Instance.playerShip[i].transform.GetChild(0).gameObject.SetActive(true);
					}
					Done_GameController.Instance.playerShip[i].SetActive(true);
					Done_GameController.Instance.playerShip[i].transform.position = playerPos;
						
				} 
				else 
				{
					Done_GameController.Instance.playerShip[i].SetActive(false);
				}
			}



			Destroy (other.gameObject);

		}
		
	}
    
}
