// Stand-in for UnityEngine.UI (not Unity's UI): the fields of Text, Slider and Button that the scripts use.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	/// <summary>The value stays between 0 and maxValue.</summary>
	public class Slider : Behaviour
	{
		public float maxValue = 1;
		private float _value;

		public float value
		{
			get { return _value; }
			set { _value = System.Math.Max(0, System.Math.Min(maxValue, value)); }
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
