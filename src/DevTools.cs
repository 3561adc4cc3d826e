using UnityEngine;

public class DevTools : MonoBehaviour 
{
	public GameObject ToolWindow;
	public GameObject StatsPane;
	public bool showStats = false;

	public UILabel FPSLabel;
	public UILabel sceneNameLabel;

	[HideInInspector]	
	public float frameRate;

	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; 	// Left time for current interval

	public float simulationScale = 1.0f;
	public float updateInterval = 0.5f;

	public void SetCurTimeScale(float timeRate)
	{
		Time.timeScale = timeRate;
	}

	void Start()
	{
		timeleft = updateInterval;
	}

	public void Update()
	{
		if (showStats && Time.deltaTime > 0)
		{
			UpdateStats();
		}
	}

	public void UpdateStats()
	{
		// The countdown runs in scaled game time, so slowing the game also slows how often the
		// readout refreshes.
		timeleft -= Time.deltaTime;
		// deltaTime is scaled by timeScale, so multiplying back gives the real frame rate: at
		// timeScale 0.5 and 60 real frames a second, deltaTime is 1/120 and this adds 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if(timeleft <= 0.0)
		{
			// display one fractional digit (F1 format)
			float fps = accum/frames;
			frameRate = fps;
			FPSLabel.text = string.Format("{0:F1}", fps);

			// Below 10 shows red, 10 up to 30 yellow, 30 and above green.
			if(fps < 10)
			{
				FPSLabel.color = Color.red;
			}
			else if(fps < 30)
			{
				FPSLabel.color = Color.yellow;
			}
			else 
			{
				FPSLabel.color = Color.green;
			}

			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

	public void ToggleTools(bool bEnable)
	{
		if (ToolWindow != null)
		{
			ToolWindow.SetActive(bEnable);
		}
	}

	public void ToggleStats(bool bEnable)
	{
		showStats = bEnable;

		if (StatsPane != null)
		{
			StatsPane.SetActive(bEnable);

			if (sceneNameLabel != null)
			{
				sceneNameLabel.text = Application.loadedLevelName;
			}
		}
	}

	public void SetTimeScale(float scale)
	{
		Time.timeScale = scale;
	}

	public void LoadNextScene()
	{
		int current = Application.loadedLevel;
		Application.LoadLevel(current + 1);
	}

	public void FakeVictory()
	{
		GameLevelManager.Instance.GameFinished();
	}

	public void FakeLoose()
	{
		GameLevelManager.Instance.GameFailed();
	}
}
