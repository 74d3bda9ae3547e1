// Stand-in for Unity's UI components: they hold what the screen would show and draw nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;

		public int fontSize;
	}

	public class Slider : Behaviour
	{
		public float value;

		public RectTransform fillRect;
	}

	public class Image : Behaviour
	{
	}
}
