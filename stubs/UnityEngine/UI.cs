// Stand-in for Unity's UI module (not Unity): only the members that src/, host/ and tests/ call.
namespace UnityEngine.UI {

	public class Button : Component {
		public bool interactable = true;
	}

	public class Image : Component {
		public Sprite sprite;
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public class Text : Component {
		public string text = "";
	}

	public class InputField : Component {
		public string text = "";
	}
}

// Namespaces that src/ names only in its using lines.
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Purchasing { }
namespace UnityEngine.Sprites { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.Networking { }
