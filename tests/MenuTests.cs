/*
 * Drives the menus through Play, which starts the program on a fresh progress file and feeds it
 * commands. Each test checks the returned screen text, PlayerPrefs or engine objects. Play.Launch
 * runs first in every test, so each scenario begins from newly seeded progress.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {

	[Fact]
	public void FirstLaunchSeedsProgressAndALaterLaunchKeepsIt () {
		Play.Launch();
		Assert.Equal("Yes", PlayerPrefs.GetString("Record"));
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Used Car"));
		Assert.Equal("Aready Bought", PlayerPrefs.GetString("Car1"));
		Assert.Equal("Music1", PlayerPrefs.GetString("Music"));
		Assert.Equal("Background1", PlayerPrefs.GetString("Background"));
		Assert.Equal(0, PlayerPrefs.GetInt("Highest Score"));
		PlayerPrefs.SetInt("Money", 42);
		// This start reuses the same file, so seeding must not overwrite the 42 set just before.
		Program.Start(PlayerPrefs.path);
		Assert.Equal(42, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void MainMenuOpensEachPageAndQuitOrEscapeEnds () {
		Play.Launch();
		Assert.StartsWith("== SetScene", Play.Do("click set"));
		Play.Do("key Escape");
		Assert.StartsWith("== AboutScene", Play.Do("click about"));
		Play.Do("key Escape");
		Assert.StartsWith("== BeginScene2", Play.Do("click play"));
		// Back returns to the main menu, where quit ends the program; after a relaunch, Escape
		// there ends it too.
		Play.Do("click back");
		Play.Do("click quit");
		Assert.True(Engine.quit);
		Play.Launch();
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SecondMenuOpensCarsShopAndGame () {
		Play.Launch();
		Play.Do("click play");
		Assert.StartsWith("== CarScene", Play.Do("click car"));
		// Escape from the car page leads to the second menu, not the main one.
		Assert.StartsWith("== BeginScene2", Play.Do("key Escape"));
		Assert.StartsWith("== ShopScene", Play.Do("click shop"));
		Play.Do("click back");
		Assert.StartsWith("== GameScene", Play.Do("click startGame"));
		Play.Do("key Escape");
		Assert.StartsWith("== BeginScene", Play.Do("click back"));
	}

	[Fact]
	public void AboutPageGoesBack () {
		Play.Launch();
		Play.Do("click about");
		// The newline makes the match exact, so landing on BeginScene2 would fail here.
		Assert.StartsWith("== BeginScene\n", Play.Do("click back"));
	}

	[Fact]
	public void SettingsShowAndSaveTheChoice () {
		Play.Launch();
		PlayerPrefs.SetString("Background", "Background2");
		string shown = Play.Do("click set");
		Assert.Equal("[ ]", Play.Line(shown, "Background1"));
		Assert.Equal("[x]", Play.Line(shown, "Background2"));
		// Clicking an unselected choice saves it; clicking the selected one again falls back to
		// the first option, as the later Music2 and Background2 clicks show.
		shown = Play.Do("click Music2");
		Assert.Equal("[ ]", Play.Line(shown, "Music1"));
		Assert.Equal("Music2", PlayerPrefs.GetString("Music"));
		Play.Do("click Music2");
		Assert.Equal("Music1", PlayerPrefs.GetString("Music"));
		Play.Do("click Background2");
		Assert.Equal("Background1", PlayerPrefs.GetString("Background"));
	}

	[Fact]
	public void CarSelectionShowsTheCarAndUsesOnlyABoughtOne () {
		Play.Launch();
		string shown = Play.Do("click play", "click car");
		Assert.Equal("In use", Play.Line(shown, "SelectText"));
		shown = Play.Do("click Car2");
		// Used Car is a one-based number, so Car2 reads its details from carInformation[1].
		Assert.Contains(CarInformation.carInformation[1].m_name, Play.Line(shown, "Information"));
		Assert.Equal("<car2>", Play.Line(shown, "CurrentImage"));
		Assert.Equal("Not bought", Play.Line(shown, "UseText"));
		// An unbought car cannot be put in use, so the click changes nothing.
		Assert.StartsWith("nothing", Play.Do("click UseButton"));
		PlayerPrefs.SetString("Car2", "Aready Bought");
		shown = Play.Do("click Car2");
		// A bought car that is not in use shows no in-use label.
		Assert.Null(Play.Line(shown, "SelectText"));
		shown = Play.Do("click UseButton");
		Assert.Equal(2, PlayerPrefs.GetInt("Used Car"));
		Assert.Equal("In use", Play.Line(shown, "SelectText"));
	}

	[Fact]
	public void ShopSellsACarForThePriceOnItsLabelOnly () {
		Play.Launch();
		string shown = Play.Do("click play", "click shop", "click Car2");
		Assert.Equal("100", Play.Line(shown, "CoinText"));
		Assert.Contains(CarInformation.carInformation[1].m_name, Play.Line(shown, "Information"));
		Play.Do("click BuyButton");
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Car2"));
		// The purchase fails at 100 coins; at 160 the label falls to 10, so the price is 150.
		PlayerPrefs.SetInt("Money", 160);
		shown = Play.Do("click BuyButton");
		Assert.Equal("10", Play.Line(shown, "CoinText"));
		Assert.Equal("Aready Bought", PlayerPrefs.GetString("Car2"));
		Assert.Equal("Bought", Play.Line(shown, "BuyText"));
		shown = Play.Do("click Car3");
		Assert.Contains(CarInformation.carInformation[2].m_name, Play.Line(shown, "Information"));
		// Moving to an unbought car removes the Bought label.
		Assert.Null(Play.Line(shown, "BuyText"));
	}

	[Fact]
	public void CoinNodesDrawTheirIcon () {
		Play.Launch();
		Play.Do("click play", "click startGame");
		// The icon must be drawn at the node's own world position.
		Vector3 node = Engine.objects.First(g => g.GetComponent<CoinNode>() != null).transform.position;
		Assert.Contains(Gizmos.drawn, d => d.Value == "Node.tif" && d.Key.Equals(node));
	}
}
