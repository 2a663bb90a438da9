/*
 * Menu whose public methods each load one scene by name; Escape and back both return to
 * BeginScene. The names must match scenes added to the build.
 */
using UnityEngine;

public class BeginScene2 : MonoBehaviour {

		public void Update() {
				if(Input.GetKeyDown(KeyCode.Escape)) {
						Application.LoadLevel("BeginScene");
				}
		}

		public void car() {
				Application.LoadLevel("CarScene");
		}

		public void shop() {
				Application.LoadLevel("ShopScene");
		}

		public void startGame() {
				Application.LoadLevel("GameScene");
		}

		public void back() {
				Application.LoadLevel("BeginScene");
		}
}
