/// <summary>
/// Progress of a rat wave: running, paused, or a pattern completed.
/// </summary>
public enum WaveStatus
{
	WaveRunning,
	WavePaused,
	SinglePatternCoplected,
	EntirePatternCoplected
}
