// Plain stand-in for Unity's uGUI widgets (UnityEngine.UI) and RectTransform: values are stored, nothing is drawn.
namespace UnityEngine {
	public class RectTransform : Transform { }
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color { get; set; } = Color.white;
	}
	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}
	public class Text : Graphic {
		public string text { get; set; } = "";
	}
	public class Slider : Behaviour {
		public float value { get; set; }
	}
	public class Toggle : Behaviour {
		public bool isOn { get; set; }
	}
}
