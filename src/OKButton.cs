/*
 * Confirms the chosen award: removes the award buttons, then ends the run with plain coins or 50
 * bonus coins, or revives the car, and finally removes itself.
 */
using UnityEngine;

public class OKButton : MonoBehaviour {

	private int COINNUM = 50;

	public void ok() {

		GameScene.instance.destroyAwards();

		switch(GameScene.instance.awardType) {
		case Award.NONE:
			GameScene.instance.endGame(GameManager.Instance.GetCoin());
			break;
		case Award.COIN:
			GameScene.instance.endGame(GameManager.Instance.GetCoin() + COINNUM);
			break;
		case Award.REVIVE:
			GameScene.instance.revive();
			break;
		}
		
		Destroy(gameObject);
	}
}
