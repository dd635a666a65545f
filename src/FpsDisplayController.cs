/*
 * Shows frames per second as a rolling average of the last 60 frame rates in an on-screen label.
 * Only the first instance becomes Instance and turns display on. Hiding the display empties the
 * sample queue, so the average starts again when it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FpsDisplayController : CustomMonoBehaviour
{
	private const int NUMBER_OF_FPS_INSTANCE = 60;
	private string fpsText;
	private Queue<float> queue = new Queue<float>();
	private GUIStyle guiStyle = new GUIStyle();

	private static FpsDisplayController instance;
	public static FpsDisplayController Instance { get { return instance; } }

	public bool ShowFPS { get; set; }

	private void Awake()
	{
		if (!instance)
		{
			instance = this;
			ShowFPS = true;

			guiStyle.normal.textColor = Color.black;
			guiStyle.fontSize = 24;
		}
	}

	private void Update()
	{
		if (ShowFPS)
		{
			// Unscaled time keeps the reading independent of Time.timeScale. A zero delta counts
			// as 0 fps.
			float fpsValue = (Time.unscaledDeltaTime > 0f) ? (1f / Time.unscaledDeltaTime) : 0f;

			if (queue.Count < NUMBER_OF_FPS_INSTANCE)
			{
				queue.Enqueue(fpsValue);
			}
			else
			{
				// Once 60 samples are held, the oldest one is dropped for each new one.
				queue.Dequeue();
				queue.Enqueue(fpsValue);
			}

			fpsText = (queue.Average()).ToString("F1");
		}
		else
		{
			if (queue.Count > 0) queue.Clear();
		}
	}

	private void OnGUI()
	{
		if (ShowFPS)
		{
			GUILayout.Label(fpsText, guiStyle);
		}
	}
}
