/*
 * Blinks an Image, or else a Text, on the same object by flipping its colour every quarter second,
 * switching to disableColor first. It then destroys the object once delay seconds pass. At most
 * one flip happens per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DelayAndDelete : MonoBehaviour {
	public Color32 enableColor = new Color32(255, 255, 255, 255);
	public Color32 disableColor = new Color32(255, 255, 255, 0);
	public float delay;
	private float time;
	private int count;

	void Start () {
		time = 0;
		count = 0;
	}

	void Update () {
		time += Time.deltaTime;
		if((int)(time * 4) > count) {
			count ++;
			Color32 color = count % 2 == 0 ? enableColor : disableColor;
			if(gameObject.GetComponent<Image>() != null) {
				gameObject.GetComponent<Image>().color = color;
			}
			else if(gameObject.GetComponent<Text>() != null) {
				gameObject.GetComponent<Text>().color = color;
			}
		}
		if(time >= delay) {
			Destroy(gameObject);
		}
	}
}
