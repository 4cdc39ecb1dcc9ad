using UnityEngine;

public class FPSDisplay : MonoBehaviour {

	/// <summary>
	/// The delta time.
	/// </summary>
	private float deltaTime = 0.0f;
	public bool showFPS;

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Moving average keeping 90% of the old value: at 16 ms a single 40 ms frame moves it to
		// 18.4 ms.
		deltaTime += ( Time.deltaTime - deltaTime ) * 0.1f;
	}

	/// <summary>
	/// Draws the FPS in the game.
	/// </summary>
	private void OnGUI()
	{
		if (showFPS) {
			GUIStyle style = new GUIStyle();
			
			Rect rect = new Rect( Screen.width / 2 - 50, 10, 100, 20 );
			style.alignment = TextAnchor.UpperCenter;
			// The font is 2% of screen height; integer division gives 21 at 1080 pixels.
			style.fontSize = Screen.height * 2 / 100;
			style.normal.textColor = new Color( 1.0f, 0.0f, 0.0f, 1.0f );
			float msec = deltaTime * 1000.0f;
			float fps = 1.0f / deltaTime;
			string text = string.Format( "{0:0.0} ms ({1:0.} fps)", msec, fps );
			GUI.Label( rect, text, style );
		}
	}
}
