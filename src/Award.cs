/*
 * Shows the chosen award's sprite, stores its type in GameScene.instance.awardType and spawns an
 * OK button under Canvas. texture is indexed by content, so its sprites must follow the NONE,
 * COIN, REVIVE order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Award : MonoBehaviour {
	
		public const int NONE = 0;
		public const int COIN = 1;
		public const int REVIVE = 2;
		public Sprite[] texture;
		public int content;
		public GameObject okButton;

		public void award () {
			gameObject.GetComponent<Image>().sprite = texture[content];
			GameScene.instance.disableAwards();
			GameScene.instance.awardType = content;
			GameObject button = GameObject.Instantiate(okButton, new Vector3(), new Quaternion()) as GameObject;
			button.transform.SetParent(GameObject.Find("Canvas").transform);
			button.transform.localPosition = new Vector3(0, -100, 0);
		}
}
