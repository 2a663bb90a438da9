/*
 * Plays whole runs through Play.Drive, which launches on fresh progress, starts the game and waits
 * out the countdown. The tests then steer with pressed or held keys and timed waits, and read the
 * Car, GameManager and GameScene singletons, the screen and PlayerPrefs. Play.Fly moves the car
 * ahead above the track so that sections load, and Play.EndWith ends a run on a chosen award.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests {

	[Fact]
	public void RunStartsWithTheChosenCarMusicAndGroundAfterTheCountdown () {
		Play.Launch();
		// Used Car is one-based, so 3 selects carInformation[2].
		PlayerPrefs.SetInt("Used Car", 3);
		PlayerPrefs.SetString("Music", "Music2");
		PlayerPrefs.SetString("Background", "Background2");
		// The countdown shows 3 while the state is BEFORE; 3.1 seconds later it shows GO and play
		// begins.
		Assert.Equal("3", Play.Line(Play.Do("click play", "click startGame"), "Number"));
		Assert.Equal(GameScene.BEFORE, GameScene.instance.State);
		Assert.Contains("Number: GO", Play.Do("wait 3.1"));
		Assert.Equal(GameScene.DURING, GameScene.instance.State);
		Assert.Equal("Car3", Car.Instance.gameObject.name);
		Assert.Equal(CarInformation.carInformation[2].m_maxSpeed, Car.Instance.m_maxSpeed);
		Assert.Equal(CarInformation.carInformation[2].m_gasCapacity, Car.Instance.GetGasCapacity());
		Assert.Equal("Music2", GameScene.instance.backgroundMusic.clip.name);
		Assert.True(GameScene.instance.backgroundMusic.isPlaying);
		Assert.Equal("ground2-1", ((Transform)GameManager.Instance.m_maps[0]).GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void DrivingThrottlesBrakesJumpsRotatesAndDashesOnAnEarnedCharge () {
		Play.Drive();
		Rigidbody2D body = Car.Instance.rigidBody;
		// Half a second of throttle reaches 8 to 10 along x and leaves 74 gas.
		Play.Do("down SpeedUp", "wait 0.5", "up SpeedUp");
		Assert.InRange(body.velocity.x, 8, 10);
		Assert.Equal(74, Car.Instance.GetGas());
		// LeftArrow held for 0.2 s brakes to 5 to 6, and RightArrow restores the speed.
		Play.Do("hold LeftArrow", "wait 0.2", "release LeftArrow");
		Assert.InRange(body.velocity.x, 5, 6);
		Play.Do("hold RightArrow", "wait 0.2", "release RightArrow");
		Assert.InRange(body.velocity.x, 8, 10);

		Play.Do("down Jump", "up Jump");
		Assert.True(Car.Instance.isJumping);
		Assert.InRange(body.velocity.y, 7, 8);
		// In the air, O leaves wheel1 rising slower than wheel2; P does the reverse.
		Play.Do("hold O");
		Assert.True(Car.Instance.m_wheel1.rigidbody2D.velocity.y < Car.Instance.m_wheel2.rigidbody2D.velocity.y);
		Play.Do("release O", "hold P");
		Assert.True(Car.Instance.m_wheel1.rigidbody2D.velocity.y > Car.Instance.m_wheel2.rigidbody2D.velocity.y);
		Play.Do("release P");

		// L alone does not change speed, because a dash needs a nitrogen charge; 340 units of
		// flight earn exactly one.
		Play.Do("key L");
		Assert.InRange(body.velocity.x, 8, 10);
		Play.Fly(340);
		Assert.Equal(1, GameManager.Instance.GetNitrogen());
		Play.Do("down Dash");
		Assert.Equal(0, GameManager.Instance.GetNitrogen());
		Assert.True(body.velocity.x > 25);
		Assert.True(Car.Instance.m_fire);
		Assert.Equal(Car.Instance.transform.FindChild("FirePos").position, Car.Instance.m_fire.position);
	}

	[Fact]
	public void HudShowsCoinsGasSpeedNitroDistanceAndScore () {
		Play.Drive();
		string shown = Play.Do("wait 0.02");
		Assert.Equal("0m/s", Play.Line(shown, "SpeedText"));
		Assert.Equal(255, GameObject.Find("SpeedText").GetComponent<Text>().color.r);
		GameManager.Instance.GainCoin(2);
		shown = Play.Do("down SpeedUp", "wait 0.6");
		Assert.Equal(0, GameObject.Find("SpeedText").GetComponent<Text>().color.r);
		// Speed reads 0m/s in full red at rest, and the red channel drops to 0 once moving.
		Assert.Equal((int)Car.Instance.rigidBody.velocity.x + "m/s", Play.Line(shown, "SpeedText"));
		Assert.Equal(Car.Instance.GetGas() + "/100", Play.Line(shown, "GasText"));
		Assert.Equal("2", Play.Line(shown, "CoinText"));
		int distance = GameManager.Instance.GetDistance();
		Assert.True(distance > 0);
		Assert.Equal(distance + "m", Play.Line(shown, "DistanceText"));
		// Score is ten per coin plus metres driven: 2 coins and 7 m would read 27.
		Assert.Equal((20 + distance).ToString(), Play.Line(shown, "ScoreText"));
		float nitro = GameObject.Find("NitrogenImageF").transform.localScale.x;
		Assert.True(nitro > 0);
		// The nitro bar's x scale is a fraction shown out of 100, so 0.37 reads 37/100.
		Assert.Equal((int)(nitro * 100) + "/100", Play.Line(shown, "NitrogenText2"));
	}

	[Fact]
	public void TrackLoadsAheadUnloadsPastTheLimitAndTheCameraFollows () {
		Play.Drive();
		GameManager m = GameManager.Instance;
		Transform first = (Transform)m.m_maps[0];
		// Once full, the oldest section is gone and sections stand 20 apart.
		Play.Fly(300);
		Assert.Equal(m.m_maxMapNum, m.m_maps.Count);
		Assert.False(first);
		for (int i = 1; i < m.m_maps.Count; i++) {
			Assert.Equal(20, ((Transform)m.m_maps[i]).position.x - ((Transform)m.m_maps[i - 1]).position.x, 3);
		}
		Assert.True(Play.Count("Gas") >= m.m_maps.Count - 1);
		// Items are checked from the oldest section's left edge on; each sits above 2.7 with
		// ground within 1.1 below a point 0.3 under it.
		float start = ((Transform)m.m_maps[0]).position.x - 10;
		foreach (GameObject g in Engine.objects.Where(g => (g.name == "Gas" || g.name == "Coin") && g.transform.position.x > start)) {
			Vector3 p = g.transform.position;
			Assert.True(p.y > 2.7f && Physics2D.Raycast(new Vector2(p.x, p.y - 0.3f), new Vector2(0, -1), 1.1f));
		}
		// The camera stays 5 ahead and zooms from 10 to about 5 within 3 s.
		Assert.Equal(Car.Instance.transform.position.x + 5, Camera.main.transform.position.x);
		Assert.Equal(10, Camera.main.orthographicSize);
		Play.Do("wait 3");
		Assert.InRange(Camera.main.orthographicSize, 5, 5.5f);
	}

	[Fact]
	public void CoinsCountAndSpinGasFillsUpToTheTankAndLandingEndsTheJump () {
		Play.Drive();
		Vector3 at = Car.Instance.transform.position;
		Transform coin = (Transform)UnityEngine.Object.Instantiate(GameManager.Instance.m_coinPrefab, at, Quaternion.identity);
		Transform far = (Transform)UnityEngine.Object.Instantiate(GameManager.Instance.m_coinPrefab, at + new Vector3(0, 30, 0), Quaternion.identity);
		// A coin on the car is collected and destroyed, while one out of reach turns about 20
		// degrees about y in 0.1 s.
		Play.Do("wait 0.1");
		Assert.Equal(1, GameManager.Instance.GetCoin());
		Assert.False(coin);
		Assert.InRange(far.eulerAngles.y, 19, 21);

		Car.Instance.GainGas(-50);
		UnityEngine.Object.Instantiate(GameManager.Instance.m_gasPrefab, at, Quaternion.identity);
		Play.Do("wait 0.1");
		// 50 gas plus one can gives 80, so a can adds 30; a second would reach 110 but stops at
		// 100.
		Assert.Equal(80, Car.Instance.GetGas());
		UnityEngine.Object.Instantiate(GameManager.Instance.m_gasPrefab, at, Quaternion.identity);
		Play.Do("wait 0.1");
		Assert.Equal(100, Car.Instance.GetGas());

		Play.Do("down Jump", "up Jump", "wait 0.5");
		Assert.True(Car.Instance.isJumping);
		Play.Do("wait 1.5");
		Assert.False(Car.Instance.isJumping);
	}

	[Fact]
	public void RunEndsOnceInEachOfTheFourWays () {
		// Each case relaunches, causes one ending, then checks state, reason, empty tank and three
		// awards 0.5 s later.
		Action<Action, string, string> ends = (cause, info, wait) => {
			Play.Drive();
			cause();
			Play.Do(wait);
			Assert.Equal(GameScene.AFTER, GameScene.instance.State);
			Assert.Equal(info, GameManager.Instance.m_overInfo);
			Assert.Equal(0, Car.Instance.GetGas());
			Play.Do("wait 0.5");
			Assert.Equal(3, Play.Count("Award"));
		};
		ends(() => Car.Instance.GainGas(-1000), "Out of gas!", "wait 0.02");
		ends(() => { }, "Speed too low!", "wait 3");
		ends(() => Car.Instance.transform.eulerAngles = new Vector3(0, 0, 180), "Car overturned!", "wait 0.5");
		ends(() => {
			UnityEngine.Object.Instantiate(GameManager.Instance.m_obstaclePrefab, Car.Instance.transform.position + new Vector3(3, 0, 0), Quaternion.identity);
			Play.Do("down SpeedUp");
		}, "Obstacle collision!", "wait 0.5");
		Assert.Equal("crash", Engine.objects.Single(g => g.name == "One shot audio").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void LowSpeedTimeRestartsOnceTheCarIsFastEnough () {
		Play.Drive();
		// The slow time must restart after the burst, or 2 s before plus 2 s after would pass the
		// 3 s limit.
		Play.Do("wait 2", "down SpeedUp", "wait 0.3", "up SpeedUp", "hold LeftArrow", "wait 0.3", "release LeftArrow", "wait 2");
		Assert.Equal(GameScene.DURING, GameScene.instance.State);
		Play.Do("wait 1");
		Assert.Equal(GameScene.AFTER, GameScene.instance.State);
	}

	[Fact]
	public void AwardsLockAfterOnePickAndOkGivesTheirOutcome () {
		Play.Drive();
		GameManager.Instance.GainCoin(5);
		Car.Instance.GainGas(-1000);
		string shown = Play.Do("wait 0.1", "click Award 2");
		Award picked = Engine.objects.Where(g => g.name == "Award").ElementAt(1).GetComponent<Award>();
		// Award lines begin with the 7 characters "Award: "; the picked award shows its content's
		// sprite and later picks do nothing.
		Assert.Equal("<" + picked.texture[picked.content].name + ">", shown.Split('\n').Where(l => l.StartsWith("Award:")).ElementAt(1).Substring(7));
		Assert.StartsWith("nothing", Play.Do("click Award 1"));

		Play.Drive();
		Play.EndWith(Award.NONE);
		// Each Drive starts from fresh progress, so money begins at 100.
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, Play.Count("ResultPanel"));

		Play.Drive();
		GameManager.Instance.GainCoin(5);
		Play.EndWith(Award.COIN);
		// Five coins score 50, a record, so besides the 5 coins both the record and the coin award
		// add 50.
		Assert.Equal(100 + 5 + 50 + 50, PlayerPrefs.GetInt("Money"));

		Play.Drive();
		// Revive resumes with 50 gas and no awards; a second empty tank goes straight to the
		// results.
		Play.EndWith(Award.REVIVE);
		Assert.Equal(GameScene.DURING, GameScene.instance.State);
		Assert.Equal(50, Car.Instance.GetGas());
		Assert.Equal(0, Play.Count("Award") + Play.Count("OK"));
		Car.Instance.GainGas(-1000);
		Play.Do("wait 0.1");
		Assert.Equal(0, Play.Count("Award"));
		Assert.Equal(1, Play.Count("ResultPanel"));
	}

	[Fact]
	public void ResultsSaveTheHighScoreAndARecordAddsCoinsAndABlinkingBanner () {
		Play.Drive();
		GameManager.Instance.GainCoin(3);
		string shown = Play.EndWith(Award.NONE);
		Assert.Equal("Game over", Play.Line(shown, "ResultPanel"));
		// 3 coins score 30, a first record: 100 plus 3 coins plus the 50 bonus gives 153.
		Assert.Equal("30", Play.Line(shown, "HighScoreText"));
		Assert.Equal(30, PlayerPrefs.GetInt("Highest Score"));
		Assert.Equal("53", Play.Line(shown, "CoinText"));
		Assert.Equal(153, PlayerPrefs.GetInt("Money"));
		Assert.Equal("New record!", Play.Line(shown, "BreakRecord"));
		// The banner hides after about a quarter second, shows again after another, and is gone
		// after 3 s.
		Assert.Null(Play.Line(Play.Do("wait 0.26"), "BreakRecord"));
		Assert.NotNull(Play.Line(Play.Do("wait 0.26"), "BreakRecord"));
		Play.Do("wait 3");
		Assert.Equal(0, Play.Count("BreakRecord"));

		// Again keeps saved progress: 1 coin scores 10, below 30, so only that coin is added.
		Play.Do("click again", "wait 3.1");
		GameManager.Instance.GainCoin(1);
		Play.EndWith(Award.NONE);
		Assert.Equal(30, PlayerPrefs.GetInt("Highest Score"));
		Assert.Equal(154, PlayerPrefs.GetInt("Money"));
		Assert.Equal(0, Play.Count("BreakRecord"));
		Assert.StartsWith("== BeginScene2", Play.Do("click back"));
	}

	[Fact]
	public void RecoverClearsObstaclesAndSetsTheCarLevelAboveTheTrack () {
		Play.Drive();
		Play.Fly(400);
		Assert.True(Play.Count("Obstacle") > 0);
		Car.Instance.transform.eulerAngles = new Vector3(0, 0, 30);
		// R clears obstacles, stops and levels the car, sets it at 2.9 to 3 high and 5 behind the
		// camera.
		Play.Do("key R");
		Assert.Equal(0, Play.Count("Obstacle"));
		Assert.Equal(0, Car.Instance.rigidBody.velocity.x);
		Assert.Equal(0, Car.Instance.transform.eulerAngles.z);
		Assert.InRange(Car.Instance.transform.position.y, 2.9f, 3);
		Assert.Equal(Camera.main.transform.position.x - 5, Car.Instance.transform.position.x, 3);
	}
}
