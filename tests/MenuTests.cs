/*
 * Drives the Menu scene with clicks and keys, and checks what it reads from and writes to
 * PlayerPrefs. Covered are score, sound, unlocked levels, ship browsing with prices, buying,
 * selecting, quitting, loading a level, and paying score for a reward video.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Scene
{
	static MainMenuManager Menu { get { return MainMenuManager.Instance; } }

	static void Reopen()
	{
		// One frame after the load lets the new menu's Start run before the assertions.
		SceneManager.LoadScene("Menu");
		Run("wait 0");
	}

	[Fact]
	public void MenuOpensFromThePrefs()
	{
		// Set before the reload to show that opening the menu resets the time scale and audio
		// pause, and reads score and level from the prefs.
		Time.timeScale = 0;
		AudioListener.pause = true;
		PlayerPrefs.SetInt("Score", 120);
		PlayerPrefs.SetInt("levelNo", 2);
		Reopen();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("Buy0"));
		Assert.DoesNotContain(Menu.playerShip, ship => ship.activeSelf);
		Assert.Equal("120", Menu.ScoreText.text);
		Assert.True(Menu.soundOnBtn.activeSelf && !Menu.soundOffBtn.activeSelf && !AudioListener.pause);
		// With levelNo 2, levels 0 to 2 show as unlocked and levels 3 and 4 as locked.
		Assert.Equal(new[] { true, true, true, false, false }, Menu.UnlockLevel.Select(level => level.activeSelf));
		Assert.Equal(new[] { false, false, false, true, true }, Menu.lockLevel.Select(level => level.activeSelf));
	}

	[Fact]
	public void SoundOffAtTheStartPausesAudio()
	{
		PlayerPrefs.SetInt("Sound", 1);
		Reopen();
		Assert.True(Menu.soundOffBtn.activeSelf && !Menu.soundOnBtn.activeSelf && AudioListener.pause);
	}

	[Fact]
	public void PlayShowsTheSavedShip()
	{
		Run("click PlayClick");
		Assert.Equal(new[] { true, false, false, false }, Menu.playerShip.Select(ship => ship.activeSelf));
		Assert.False(Menu.previousButton.activeSelf);
		Assert.False(Menu.buyButton.activeSelf);
	}

	[Fact]
	public void BrowseShowsTheShipAndItsPrice()
	{
		Run("click Next");
		Assert.Equal(new[] { false, true, false, false }, Menu.playerShip.Select(ship => ship.activeSelf));
		Assert.True(Menu.buyButton.activeSelf);
		Assert.Equal("500", Menu.prizeText.text);
		Assert.True(Menu.previousButton.activeSelf && Menu.nextButton.activeSelf);
		Run("click Previous");
		Assert.True(Menu.playerShip[0].activeSelf && !Menu.playerShip[1].activeSelf);
		Assert.False(Menu.buyButton.activeSelf);
	}

	[Fact]
	public void ArrowsHideAtBothEndsAndTheOtherShows()
	{
		// Ship 3 is the last of four, so Next is hidden from the start and clicking it changes
		// nothing.
		PlayerPrefs.SetInt("Ship", 3);
		Run("click PlayClick");
		Assert.False(Menu.nextButton.activeSelf);
		Run("click Next");
		Assert.True(Menu.playerShip[3].activeSelf && !Menu.nextButton.activeSelf);
		// Four Previous clicks from ship 3 reach and go past the first ship, which must stay shown
		// with Previous hidden.
		for (int i = 0; i < 4; i++)
			Run("click Previous");
		Assert.True(Menu.playerShip[0].activeSelf && !Menu.previousButton.activeSelf);
		// With two ships the ends are next to each other, so each click hides one arrow and shows
		// the other.
		Menu.playerShip = Menu.playerShip.Take(2).ToArray();
		Run("click Next");
		Assert.True(Menu.previousButton.activeSelf && !Menu.nextButton.activeSelf);
		Run("click Previous");
		Assert.True(Menu.nextButton.activeSelf && !Menu.previousButton.activeSelf);
	}

	[Fact]
	public void BuyPaysForTheShip()
	{
		PlayerPrefs.SetInt("Score", 600);
		Run("click Next");
		Run("click Buy");
		// 600 minus ship 1's price of 500.
		Assert.Equal(100, PlayerPrefs.GetInt("Score"));
		Assert.Equal("100", Menu.ScoreText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Buy1"));
		Assert.False(Menu.buyButton.activeSelf);
		Assert.False(Menu.rewardMenu.activeSelf);
	}

	[Fact]
	public void BuyShortOfThePriceOpensTheRewardMenu()
	{
		// One short of ship 1's price of 500.
		PlayerPrefs.SetInt("Score", 499);
		Run("click Next");
		Run("click Buy");
		Assert.Equal(499, PlayerPrefs.GetInt("Score"));
		Assert.Equal(0, PlayerPrefs.GetInt("Buy1"));
		Assert.True(Menu.rewardMenu.activeSelf);
	}

	[Fact]
	public void SelectSavesAnOwnedShip()
	{
		PlayerPrefs.SetInt("Buy1", 1);
		Run("click Next");
		Run("click Select");
		Assert.Equal(1, PlayerPrefs.GetInt("Ship"));
		Assert.DoesNotContain(Menu.playerShip, ship => ship.activeSelf);
		Assert.True(Menu.levelSelection.activeSelf && !Menu.playerSelection.activeSelf);
	}

	[Fact]
	public void SelectOfAnUnownedShipOpensTheRewardMenu()
	{
		Run("click Next");
		// Ship 2 costs 1000, and no Buy2 pref marks it as owned.
		Run("click Next");
		Run("click Select");
		Assert.Equal(0, PlayerPrefs.GetInt("Ship"));
		Assert.True(Menu.rewardMenu.activeSelf);
		Assert.False(Menu.levelSelection.activeSelf);
	}

	[Fact]
	public void SoundOffAndOn()
	{
		Run("click Soundoff");
		Assert.True(PlayerPrefs.GetInt("Sound") == 1 && AudioListener.pause);
		Run("click SoundOn");
		Assert.True(PlayerPrefs.GetInt("Sound") == 0 && !AudioListener.pause);
	}

	[Fact]
	public void EscapeQuits()
	{
		// The key is held for one frame, which GetKeyDown reports as one press.
		Run("key escape");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void LevelLoadsTheGameAndKeepsTheAds()
	{
		var ads = AdmobManager.Instance;
		var menu = Menu.gameObject;
		Run("click Level 2");
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Demo", SceneManager.activeScene);
		Assert.NotNull(Done_GameController.Instance);
		Assert.False(menu.activeInHierarchy);
		// The ads object survives only because it is marked kept, since LoadScene destroys every
		// other root object.
		Assert.True(ads.gameObject.activeInHierarchy);
	}

	[Fact]
	public void RewardVideoPaysScore()
	{
		Run("click Next");
		Run("click Buy");
		// Buy with too little score has opened the reward menu. After the video loads on the next
		// frame and is watched, 500 is expected in the score and the menu closes.
		Run("click ShowReward");
		Run("wait 0.2");
		Assert.Equal(1, Printed("RewardBasedVideoAd reward-id on screen"));
		Assert.Equal(500, PlayerPrefs.GetInt("Score"));
		Assert.Equal("500", Menu.ScoreText.text);
		Assert.False(Menu.rewardMenu.activeSelf);
	}
}
