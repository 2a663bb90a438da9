// Stands in for the Unity engine's UI, which can't be had here: what the scripts set on texts, images,
// buttons and toggles. Nothing is drawn; the program that drives the loop reads these.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = string.Empty;
		public Color color = new Color(0.2f, 0.2f, 0.2f);
	}

	public class Image : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Toggle : Component {
		public bool isOn;
	}
}
