// Stand-in for Unity's engine (UnityEngine.dll): not Unity, a plain replacement that lets the game's own classes run.
// This file: uGUI (UnityEngine.UI) and the Canvas. State only: nothing is drawn; clicks are the host's or a test's calls.
namespace UnityEngine {
	public class Canvas : Behaviour {}
	public class CanvasGroup : Component {
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}
	public class Text : Graphic {
		public string text { get; set; } = "";
	}
	public class Selectable : Behaviour {
		public bool interactable { get; set; } = true;
	}
	public class Button : Selectable {}
	public class Toggle : Selectable {
		public bool isOn { get; set; }
	}
	public class Dropdown : Selectable {
		public int value { get; set; }
	}
}
