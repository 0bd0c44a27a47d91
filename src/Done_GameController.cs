using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the game scene's state: the bullet level, fire rate, hazard count, shield and ships.
/// </summary>
public class Done_GameController : MonoBehaviour
{
	public static Done_GameController Instance;

	public int moreBullet;
	public float playerFireRate;
	public int hazardCount;
	public Text maxText;
	public bool cover;
	public GameObject[] playerShip;
	public int shipNo;

	void Awake()
	{
		Instance = this;
	}
}
