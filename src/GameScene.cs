/*
 * Runs one play session as an int state that moves from BEFORE (countdown) to DURING (driving) to
 * AFTER (run over). On-screen button handlers only set input flags, and FixedUpdate turns those
 * flags into Car calls while the state is DURING. Update redraws the HUD from GameManager and Car
 * each frame. Setting State to AFTER, as Obstacle and TopOfCar do, drains the gas and calls
 * afterGame, which offers three award buttons the first time and calls endGame otherwise. OKButton
 * then calls destroyAwards and then either endGame or revive, and endGame saves the record and
 * money in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameScene : MonoBehaviour {

	/// <summary>
	/// Sets the static instance that OKButton, Obstacle and TopOfCar use; it holds the last
	/// GameScene constructed.
	/// </summary>
	public GameScene() {
		GameScene.instance = this;
	}

	public int State {
		get {
			return state;
		}
		// Assigning through the property is what starts the end flow: going to AFTER empties the
		// tank by adding minus the current gas, then runs afterGame. Other values are only stored,
		// and FixedUpdate writes the field directly when going from BEFORE to DURING, so this
		// setter is skipped there.
		set {
			state = value;
			if(state == GameScene.AFTER) {
				Car.Instance.GainGas(-Car.Instance.GetGas());
				afterGame();
			}
		}
	}

	public const int BEFORE = 0;
	public const int DURING = 1;
	public const int AFTER = 2;

	public static GameScene instance;

	private bool isSpeedUp = false;
	private bool isShiftDown = false;
	private bool isJump = false;
	private bool isLeftRotate = false;
	private bool isRightRotate = false;
	private bool isDash = false;
	/// <summary>
	/// Latched while the dash button stays down so SpeedUp fires once per press; dashU clears it.
	/// </summary>
	private bool isDashing = false;

	public int state;
	private float time;
	/// <summary>
	/// Countdown digits left to show; it starts at 4 and reaches 0 when numbers[0] is spawned.
	/// </summary>
	private int count;
	public GameObject[] numbers;
	public GameObject award;
	/// <summary>
	/// The three award buttons built by afterGame; disableAwards and destroyAwards index all three,
	/// so afterGame must have run first.
	/// </summary>
	private GameObject[] awards;
	public int awardType;
	public GameObject resultPanel;

	public GameObject highScoreObj;
	public GameObject highScoreTextObj;
	public GameObject breakRecord;

	public Sprite[] grounds2;

	public AudioSource backgroundMusic;
	public AudioSource carMusic;

	/// <summary>
	/// Set by the first afterGame, so only one award round, and so at most one revive, is offered
	/// per scene load.
	/// </summary>
	private bool revived;

	public AudioClip[] musics;

	// Use this for initialization
	void Start () {

		this.state = GameScene.BEFORE;
		this.time = 0f;
		this.count = 4;
		this.awards = new GameObject[3];

		// Any value other than Music1, an unset key included, selects the second clip.
		if(PlayerPrefs.GetString("Music") == "Music1") {
			this.backgroundMusic.clip = this.musics[0];
			this.backgroundMusic.volume = 0.5f;
		} else {
			this.backgroundMusic.clip = this.musics[1];
			this.backgroundMusic.volume = 0.5f;
		}

		this.backgroundMusic.Play();

		// Only Background2 swaps sprites; grounds2 is read at each map tile's index, so it needs
		// at least as many entries as m_mapTable.
		if(PlayerPrefs.GetString("Background") == "Background2") {
			for(int i = 0; i < GameManager.Instance.m_mapTable.Length; ++i) {
				GameManager.Instance.m_mapTable[i].gameObject.GetComponent<SpriteRenderer>().sprite =
					grounds2[i];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("BeginScene2");
		}

		// After the run ends the HUD is frozen, so endGame can later read the last score text.
		if(this.state == GameScene.AFTER) {
			return;
		}

		int gainedCoin = GameManager.Instance.GetCoin();
		int gasCapacity = Car.Instance.GetGasCapacity();
		int gas = Car.Instance.GetGas();
		int speed = (int)(Car.Instance.rigidBody.velocity.x);
		int nitrogen = GameManager.Instance.GetNitrogen();
		float nitrogenPercent = GameManager.Instance.GetNitrogenPercent();
		int distance = GameManager.Instance.GetDistance();
		// Each coin counts ten: 12 coins and 340 m give 460. endGame later reads this number back
		// from ScoreText.
		int score = gainedCoin * 10 + distance;

		GameObject.Find("CoinText").GetComponent<Text>().text = string.Empty + gainedCoin;
		GameObject.Find("GasText").GetComponent<Text>().text = string.Empty + gas + "/" + gasCapacity;
		GameObject.Find("SpeedText").GetComponent<Text>().text = string.Empty + speed + "m/s";
		// At or below the critical speed the speed text is drawn red, otherwise black.
		if(speed <= GameManager.Instance.m_criticalSpeed) {
			GameObject.Find("SpeedText").GetComponent<Text>().color = new Color(255, 0, 0);
		} else {
			GameObject.Find("SpeedText").GetComponent<Text>().color = new Color(0, 0, 0);
		}
		GameObject.Find("NitrogenText1").GetComponent<Text>().text = string.Empty + nitrogen;
		// The bar is scaled on x by the fraction, so 0.35 shows 35/100 and a bar at 35% width.
		GameObject.Find("NitrogenText2").GetComponent<Text>().text = string.Empty + (int)(nitrogenPercent * 100) + "/100";
		GameObject.Find("NitrogenImageF").GetComponent<RectTransform>().localScale =
			new Vector3(nitrogenPercent, 1f, 1f);
		GameObject.Find("DistanceText").GetComponent<Text>().text = string.Empty + distance + "m";
		GameObject.Find("ScoreText").GetComponent<Text>().text = string.Empty + score;
	}

	void FixedUpdate() {

		if(this.state == GameScene.BEFORE) {
			//cout down
			this.time += Time.deltaTime;
			// One digit appears per second: at 0 s count drops to 3 and numbers[3] spawns, then
			// numbers[2] at 1 s, numbers[1] at 2 s and numbers[0] at 3 s. So numbers needs four
			// entries, and driving starts after three seconds.
			if(this.time >= 4 - count) {
				count--;
				Instantiate(numbers[count], new Vector3(0f, 4f, -1f), new Quaternion());
			}
			if(count == 0) {
				// Written to the field, not State, so no setter logic runs.
				this.state = GameScene.DURING;
			}

		} else if(this.state == GameScene.DURING) {

			//controler
			if(this.isSpeedUp) {
				Car.Instance.MoveOn();
			} else {

				// With the throttle released, the engine sound fades by 0.02 each physics step;
				// from full volume it reaches 0.1 and stops after about 45 steps.
				if(carMusic.isPlaying) {
					carMusic.volume -= 0.02f;
					if(carMusic.volume <= 0.1f) {
						carMusic.Stop();
					}
				}
			}
			if(this.isShiftDown) {
				Car.Instance.Stop();
			}
			if(this.isJump) {
				Car.Instance.Jump();
			}
			if(this.isLeftRotate) {
				Car.Instance.LeftRotate();
			}
			if(this.isRightRotate) {
				Car.Instance.RightRotate();
			}
			// The latch makes a held dash call SpeedUp only once.
			if(this.isDash && !this.isDashing) {
				Car.Instance.SpeedUp();
				this.isDashing = true;
			}
			
		} else {
			//reset everything

			this.isSpeedUp = false;
			// Reached only in AFTER; clearing every flag means a revived run starts with no input
			// held until buttons are pressed again.
			this.isShiftDown = false;
			this.isJump = false;
			this.isDash = false;
			this.isDashing = false;
			this.isLeftRotate = false;
			this.isRightRotate = false;
		}


	}

	private void afterGame() {
		carMusic.Stop();
		// Once a revive has been granted, a second ending skips the awards and ends at once with
		// the coins collected.
		if(revived) {
			endGame(GameManager.Instance.GetCoin());
			return;
		}
		this.revived = true;
		// Ten random swaps of positions 0 to 2 deal the award contents 0, 1 and 2 in random order;
		// Range(0, 3) already returns 0, 1 or 2.
		int[] index = {0, 1, 2};
		for(int i = 0; i < 10; ++i) {
			int first = UnityEngine.Random.Range(0, 3) % 3;
			int second = UnityEngine.Random.Range(0, 3) % 3;
			int tmp = index[first];
			index[first] = index[second];
			index[second] = tmp;
		}

		int startPointX = -300;
		int pointY = 100;

		// The buttons go under Canvas at x -300, 0 and 300, y 100.
		for(int i = 0; i < 3; ++i) {
			awards[i] = (GameObject)Instantiate(this.award, new Vector3(), new Quaternion());
			awards[i].GetComponent<Award>().content = index[i];
			awards[i].transform.SetParent(GameObject.Find("Canvas").transform);
			awards[i].transform.localPosition = new Vector3(startPointX + 300 * i, pointY, 0);
		}
	}

	/// <summary>
	/// Makes all three award buttons unclickable while keeping them on screen.
	/// </summary>
	public void disableAwards() {
		for(int i = 0; i < 3; ++i) {
			awards[i].GetComponent<Button>().interactable = false;
		}
	}

	public void destroyAwards() {
		for(int i = 0; i < 3; ++i) {
			Destroy(awards[i]);
		}
	}

	public void endGame(int gainedCoin) {

		carMusic.Stop();

		// Removes the six control buttons so no further input arrives after the run.
		Destroy(GameObject.Find("SpeedUp"));
		Destroy(GameObject.Find("ShiftDown"));
		Destroy(GameObject.Find("Jump"));
		Destroy(GameObject.Find("RightRotate"));
		Destroy(GameObject.Find("LeftRotate"));
		Destroy(GameObject.Find("Dash"));

        bool isBreaking = false;

		// The coins saved come from the argument; the score is read back from the HUD text.
		int score = System.Convert.ToInt32(GameObject.Find("ScoreText").GetComponent<Text>().text);
		// An unset key reads 0, so any positive score sets the first record.
		int preHighScore = PlayerPrefs.GetInt("Highest Score");
		if(score > preHighScore) {
			isBreaking = true;
			PlayerPrefs.SetInt("Highest Score", score);
			preHighScore = score;
		}

		GameObject panel = (GameObject)Instantiate(this.resultPanel, new Vector3(), new Quaternion());
		GameObject highScore = (GameObject)Instantiate(this.highScoreObj, new Vector3(), new Quaternion());
		GameObject highScoreText = (GameObject)Instantiate(this.highScoreTextObj, new Vector3(), new Quaternion());

		panel.transform.SetParent(GameObject.Find("Canvas").transform);
		highScore.transform.SetParent(GameObject.Find("Canvas").transform);
		highScoreText.transform.SetParent(GameObject.Find("Canvas").transform);

		panel.transform.localPosition = new Vector3(0f, -50f, 0f);
		highScore.transform.localPosition = new Vector3(0f, 120f, 0f);
		highScoreText.transform.localPosition = new Vector3(0f, -30f, 0);

		// preHighScore already holds the new score when a record was broken, so this shows the
		// best score either way.
		highScoreText.GetComponent<Text>().text = string.Empty + preHighScore;

		if(isBreaking) {
			GameObject breaking = (GameObject)Instantiate(this.breakRecord, new Vector3(), new Quaternion());
			breaking.transform.SetParent(GameObject.Find("Canvas").transform);

			breaking.transform.localPosition = new Vector3(20f, -200f, 0);
			
			// A new record adds 50 coins before saving. The coin HUD is set here because Update no
			// longer redraws it in AFTER.
			gainedCoin += 50;
			GameObject.Find("CoinText").GetComponent<Text>().text = string.Empty + gainedCoin;
		}
		
		// The coins earned are added to the saved Money total that ShopScene spends.
		PlayerPrefs.SetInt("Money", gainedCoin + PlayerPrefs.GetInt("Money"));
	}

	public void revive() {
		// Refills half the tank: a capacity of 100 gives 50 gas after afterGame drained it to 0.
		// Setting DURING through State does nothing extra in the setter. revived stays true, so
		// the next ending goes straight to endGame.
		Car.Instance.GainGas(Car.Instance.GetGasCapacity() / 2);
		this.State = GameScene.DURING;
		GameManager.Instance.Recover();
	}

	public void back() {
		Application.LoadLevel("BeginScene2");
	}

	/// <summary>
	/// Press handlers set their flag only during DURING, so a button held through the countdown
	/// must be pressed again; release handlers always clear their flag. This one also starts the
	/// engine sound at full volume.
	/// </summary>
	public void speedUpD() {
		if(this.state == GameScene.DURING) {
			if(!carMusic.isPlaying) {
				carMusic.Play();
			}
			carMusic.volume = 1f;
			isSpeedUp = true;
		} else {
			this.isSpeedUp = false;
		}
		
	}
	
	public void speedUpU() {
		if(this.state == GameScene.DURING) {
			isSpeedUp = false;

		} else {
			this.isSpeedUp = false;
		}
		
	}
	
	public void shiftDownD() {
		if(this.state == GameScene.DURING) {
			isShiftDown = true;
		} else {
			isShiftDown = false;
		}
		
	}
	
	public void shiftDownU() {
		if(this.state == GameScene.DURING) {
			isShiftDown = false;
		} else {
			isShiftDown = false;
		}		
	}
	
	public void jumpD() {
		if(this.state == GameScene.DURING) {
			isJump = true;
		} else {
			this.isJump = false;
		}
		
	}
	
	public void jumpU() {
		if(this.state == GameScene.DURING) {
			isJump = false;
		} else {
			isJump = false;
		}
		
	}
	
	public void leftRotateD() {
		if(this.state == GameScene.DURING) {
			isLeftRotate = true;
		} else {
			this.isLeftRotate = false;
		}
		
	}
	
	public void leftRotateU() {
		if(this.state == GameScene.DURING) {
			isLeftRotate = false;
		} else {
			this.isLeftRotate = false;
		}
		
	}
	
	public void rightRotateD() {
		if(this.state == GameScene.DURING) {
			isRightRotate = true;
		} else {
			this.isRightRotate = false;
		}
		
	}
	
	public void rightRotateU() {
		if(this.state == GameScene.DURING) {
			isRightRotate = false;
		} else {
			this.isRightRotate = false;
		}
	
	}
	
	public void dashD() {
		if(this.state == GameScene.DURING) {
			isDash = true;
		} else {
			this.isDash = false;
		}
		
	}
	
	/// <summary>
	/// Releasing dash also drops the latch, so the next press can dash again.
	/// </summary>
	public void dashU() {
		if(this.state == GameScene.DURING) {
			isDash = false;
			isDashing = false;
		} else {
			this.isDashing = false;
			this.isDash = false;
		}
		
	}

	/// <summary>
	/// Used Car is stored 1-based; an unset key gives -1.
	/// </summary>
	public int getCarId() {
		return PlayerPrefs.GetInt("Used Car") - 1;
	}

	public void setCarInf() {
		// Copies every stat of the selected car from the CarInformation table onto the Car
		// singleton.
		CarInformation ci = CarInformation.carInformation[PlayerPrefs.GetInt("Used Car") - 1];
		Car.Instance.m_carId = ci.m_carId;
		Car.Instance.m_name = ci.m_name;
		Car.Instance.m_maxSpeed = ci.m_maxSpeed;
		Car.Instance.m_jumpVelocity = ci.m_jumpVelocity;
		Car.Instance.m_acceleration = ci.m_acceleration;
		Car.Instance.m_rotateForce = ci.m_rotateForce;
		Car.Instance.m_speedUpSpeed = ci.m_speedUpSpeed;
		Car.Instance.m_nitrogenAddSpeed = ci.m_nitrogenAddSpeed;
		Car.Instance.m_gasCapacity = ci.m_gasCapacity;
		Car.Instance.m_gasCost = ci.m_gasCost;
	}

	public void again() {
		// Reloading the scene resets state, revived and the countdown.
		Application.LoadLevel("GameScene");
	}
}
