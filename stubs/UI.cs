// A stand-in of the Unity engine's UI and of the Standard Assets' first-person controller, which can't be had here.
using UnityEngine;

namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {

		public Color color = new Color (1f, 1f, 1f, 1f);
		//The alpha it is drawn with, over its colour's
		public float crossFadeAlpha = 1f;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) {
			crossFadeAlpha = alpha;
		}

		public bool drawn => gameObject.activeInHierarchy && color.a * crossFadeAlpha > 0f;
	}

	public class Text : Graphic {

		public string text = "";
	}

	public class Image : Graphic {
	}
}

namespace UnityStandardAssets.Characters.FirstPerson {

	//Walking and mouse look are the start's look command, which acts while this is enabled
	public class FirstPersonController : MonoBehaviour {
	}
}
