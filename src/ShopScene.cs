/*
 * Shows each car's stats and lets the player buy it with the Money total kept in PlayerPrefs,
 * recording a purchase under the key Car plus the car's number. The buy button and the bought
 * label are shown or hidden by moving them between an on-screen spot and a far off-screen one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScene : MonoBehaviour {

	private int current;
	private Vector3 pos = new Vector3(0, -260, 0);
	/// <summary>
	/// Off-screen spot used to hide the buy button or the bought label instead of deactivating
	/// them.
	/// </summary>
	private Vector3 far = new Vector3(10000, 0, 0);

	// Use this for initialization
	void Start () {

		car(1);
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("BeginScene2");
		}

		int gainedCoin = PlayerPrefs.GetInt("Money");
		GameObject.Find("CoinText").GetComponent<Text>().text = string.Empty + gainedCoin;
	}

	public void back() {
		Application.LoadLevel("BeginScene2");
	}

	public void car(int n) {
		Text inf = GameObject.Find("Information").GetComponent<Text>();
		current = n;

		// Cars are numbered from 1; only the exact stored text Aready Bought counts as owned.
		if(PlayerPrefs.GetString("Car" + n) != "Aready Bought") {
			Debug.Log("can buy");
			int money = PlayerPrefs.GetInt("Money");
			// With less than 100 money the buy button stays hidden; the car's information is still shown.
			GameObject.Find("BuyButton").transform.localPosition = money < 100 ? far : pos;
			GameObject.Find("BuyText").transform.localPosition = far;

		} else {
			Debug.Log("can't buy");

			GameObject.Find("BuyButton").transform.localPosition = far;
			GameObject.Find("BuyText").transform.localPosition = pos;
		}

		string output = string.Empty;
		CarInformation ci = CarInformation.carInformation[current - 1];
		output += "序号：\t" + ci.m_carId + '\n' +
			"名字：\t" + ci.m_name + '\n' +
			"最大速度：\t" + ci.m_maxSpeed + '\n' +
			"跳跃力：\t" + ci.m_jumpVelocity + '\n' +
			"冲刺：\t" + ci.m_acceleration + '\n' +
			"灵活度：\t" + ci.m_rotateForce + '\n' +
			"加速度：\t" + ci.m_speedUpSpeed + '\n' +
			"汽油容量：\t" + ci.m_gasCapacity + '\n' +
			"汽油消耗：\t" + ci.m_gasCost;
		inf.text = output;
	}

	public void buy() {
		int money = PlayerPrefs.GetInt("Money");
		
		// The price comes from the label under the car's button with its first character dropped,
		// so a label like $300 gives 300.
		string costString = GameObject.Find("Car" + current).GetComponentInChildren<Text>().text;
		int cost = System.Convert.ToInt32(costString.Substring(1));

		// With too little money, nothing changes.
		if(cost <= money) {
			money -= cost;
			//write money
			PlayerPrefs.SetString("Car" + current, "Aready Bought");
			PlayerPrefs.SetInt("Money", money);
			
			GameObject.Find("BuyButton").transform.localPosition = far;
			GameObject.Find("BuyText").transform.localPosition = pos;
		}
	}
}
