/*
 * Runs the main menu's ship shop and level picker, keeping progress in PlayerPrefs: Score is the
 * currency, Buy<n> marks ship n as owned, Ship holds the chosen ship, levelNo the highest unlocked
 * level, Level the level to play, and Sound the mute flag with 0 meaning audio on. Next and
 * Previous step shipNo through the playerShip previews, Buy and Select act on that shipNo, and
 * Level starts the Demo scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it is set before other objects' Start methods run.
	/// </summary>
	public static MainMenuManager Instance;



	public GameObject nextButton, previousButton, buyButton;
	public GameObject[] playerShip;

	public Text prizeText, ScoreText;

	/// <summary>
	/// Price per ship, indexed like playerShip.
	/// </summary>
	public int[] prize;


	/// <summary>
	/// Index of the ship preview currently shown; Buy and Select act on it.
	/// </summary>
	private int shipNo;

	public GameObject soundOnBtn, soundOffBtn;

	public GameObject rewardMenu;

	public GameObject levelSelection, playerSelection;


	public GameObject[] UnlockLevel, lockLevel;


	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {

		// Time.timeScale persists across scene loads, so it is restored to 1 here.
		Time.timeScale = 1;

		// Ship 0 is marked owned on every start, so at least one ship can be selected.
		PlayerPrefs.SetInt("Buy" + 0, 1);
		for(int i = 0; i < playerShip.Length; i++)
		{
			playerShip[i].SetActive(false);
		}

		ScoreText.text = PlayerPrefs.GetInt("Score").ToString();

		if (PlayerPrefs.GetInt("Sound") == 0) 
		{
            soundOffBtn.SetActive(false);
            soundOnBtn.SetActive(true);
			AudioListener.pause = false;
		} 
		else 
		{
			

			soundOffBtn.SetActive(true);
			soundOnBtn.SetActive(false);
			AudioListener.pause = true;

		}




		// Levels up to and including levelNo are unlocked: levelNo 2 shows UnlockLevel 0 to 2 and
		// locks the rest; lockLevel must be at least as long as UnlockLevel.
		for(int i = 0; i < UnlockLevel.Length; i++)
		{
			if(i <= PlayerPrefs.GetInt("levelNo"))
			{
				UnlockLevel[i].SetActive(true);
				lockLevel[i].SetActive(false);
			}else
			{
				UnlockLevel[i].SetActive(false);
				lockLevel[i].SetActive(true);
			}
		}

	}

	public void PlayClick()
	{
		shipNo = PlayerPrefs.GetInt("Ship");

		for(int i = 0; i < playerShip.Length; i++)
		{
			if(i == shipNo)
			{
				playerShip[i].SetActive(true);
			}else
			{
				playerShip[i].SetActive(false);
			}
		}

		// At the first or last ship, the button that would step past the end is hidden.
		if(shipNo == 0)
		{
			previousButton.SetActive(false);
			

		}else if(shipNo == playerShip.Length - 1)
		{

			nextButton.SetActive(false);

		}


	 	buyButton.SetActive(false);
	}

	public void Next()
	{
		if(shipNo < playerShip.Length - 1) 
		{
			shipNo++;
		}
		


		for(int i = 0; i < playerShip.Length; i++)
		{
			if(i == shipNo)
			{
				 // An unowned ship (Buy<i> is 0) shows the buy button with its price.
				 if(PlayerPrefs.GetInt("Buy" + i) == 0)
				 {
				 buyButton.SetActive(true);

				 prizeText.text = prize[i].ToString();
				
				 }else
				 {
				 buyButton.SetActive(false);
				 }
				playerShip[i].SetActive(true);

			}else
			{
				playerShip[i].SetActive(false);
			}
		}


		if(shipNo == 0)
		{
			previousButton.SetActive(false);
			

		}else if(shipNo == playerShip.Length - 1)
		{

			nextButton.SetActive(false);
			previousButton.SetActive(true);

	
		}
		else
		{
		previousButton.SetActive(true);
		nextButton.SetActive(true);
		}
	}

	public void Previous()
	{

		if(shipNo > 0)
		{
			
			shipNo--;
		}


		for(int i = 0; i < playerShip.Length; i++)
		{
			if(i == shipNo)
			{
				 if(PlayerPrefs.GetInt("Buy" + i) == 0)
				 {
				 buyButton.SetActive(true);

				 prizeText.text = prize[i].ToString();
				
				 }else
				 {
				 buyButton.SetActive(false);
				 }
				playerShip[i].SetActive(true);

			}else
			{
				playerShip[i].SetActive(false);
			}
		}

		if(shipNo == 0)
		{
			previousButton.SetActive(false);
			nextButton.SetActive(true);
			

		}else if(shipNo == playerShip.Length - 1)
		{

			nextButton.SetActive(false);

	
		}
		else{
		previousButton.SetActive(true);
		nextButton.SetActive(true);
		}
	}





	public void Buy()
	{
		// A purchase deducts the price from Score and marks the ship owned; a score below the
		// price opens the reward menu instead.
		if(PlayerPrefs.GetInt("Score") >= prize[shipNo])
		{
			
			buyButton.SetActive(false);
			PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") - prize[shipNo]);
			ScoreText.text = PlayerPrefs.GetInt("Score").ToString();
			PlayerPrefs.SetInt("Buy" + shipNo, 1);


		}else
		{
			rewardMenu.SetActive(true);
		}
	}

	public void Select()
	{

		// Only owned ships can be chosen; the choice is saved under Ship and the menu moves on to
		// level selection.
		if(PlayerPrefs.GetInt("Buy" + shipNo) == 1)
		{
			PlayerPrefs.SetInt("Ship", shipNo);
			for(int i = 0; i < playerShip.Length; i++)
			{
				playerShip[i].SetActive(false);
			}
			levelSelection.SetActive(true);
			playerSelection.SetActive(false);
		}else
		{
			rewardMenu.SetActive(true);
		}

	}



	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}








	public void SoundOn()
	{
		PlayerPrefs.SetInt("Sound", 0);
		AudioListener.pause = false;
	}

	public void Soundoff()
	{
		PlayerPrefs.SetInt("Sound", 1);
		AudioListener.pause = true;
	}

	public void ShowReward()
	{
		AdmobManager.Instance.ShowRewardAdd();
	}




	public void Level(int level)
	{
		PlayerPrefs.SetInt("Level", level);
		// Stores the level under Level before loading the Demo scene.
		SceneManager.LoadScene("Demo");
	}





}
