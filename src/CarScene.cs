/*
 * Car selection screen. car(n) shows the stats and picture of car n, and moves three UI objects
 * between an on-screen and an off-screen spot to match its saved bought and in-use state. use
 * saves the current car as the one in use.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarScene : MonoBehaviour {

		int current;
		Vector3 pos = new Vector3(100, -270, 0);
		Vector3 far = new Vector3(10000, 0, 0);
		public Sprite[] cars;

		void Start() {
				car(1);
		}

		void Update() {
				if(Input.GetKeyDown(KeyCode.Escape)) {
						Application.LoadLevel("BeginScene2");
				}
		}

		public void back () {
				Application.LoadLevel("BeginScene2");
		}

		public void car(int n) {
				Text infText = GameObject.Find("Information").GetComponent<Text>();
				current = n;
				GameObject.Find("CurrentImage").GetComponent<Image>().sprite = null;
				//if the car is already bought
				if(PlayerPrefs.GetString("Car"+n) == "Aready Bought") {
						if(PlayerPrefs.GetInt("Used Car") == current) {
								// far is 10000 units right, so moving an object there hides it; in
								// each branch exactly one of the three sits at pos.
								GameObject.Find("UseButton").transform.localPosition = far;
								GameObject.Find("UseText").transform.localPosition = far;
								//Already bought and used
								GameObject.Find("SelectText").transform.localPosition = pos;
						}
						else {
								GameObject.Find("UseButton").transform.localPosition = pos;
								GameObject.Find("UseText").transform.localPosition = far;
								GameObject.Find("SelectText").transform.localPosition = far;
								//Already bought
						}
				}

				else {
						GameObject.Find("UseButton").transform.localPosition = far;
						GameObject.Find("UseText").transform.localPosition = pos;
						GameObject.Find("SelectText").transform.localPosition = far;
						//not bought
				}
				string information = string.Empty;
				// n is 1-based: car 1 reads index 0 of carInformation and of cars, so both arrays
				// must share the same order, and n outside 1..9 throws.
				CarInformation c = CarInformation.carInformation[current-1];
				information += "序号：\t" + c.m_carId + '\n' + "名字：\t" + c.m_name + '\n' + "最大速度：\t" + c.m_maxSpeed + '\n' + "跳跃力：\t" + c.m_jumpVelocity + '\n'+ "冲刺：\t" +
						c.m_acceleration + '\n'+ "灵活度：\t" + c.m_rotateForce + '\n'+ "加速度：\t" + c.m_speedUpSpeed + '\n' + "汽油容量：\t" + c.m_gasCapacity + '\n' + "汽油消耗：\t" + c.m_gasCost;
						infText.text = information;
				GameObject.Find("CurrentImage").GetComponent<Image>().sprite = cars[current-1];


		}

		public void use() {
				PlayerPrefs.SetInt("Used Car", current);
				GameObject.Find("UseButton").transform.localPosition = far;
				GameObject.Find("UseText").transform.localPosition = far;
				GameObject.Find("SelectText").transform.localPosition = pos;
		}
}
