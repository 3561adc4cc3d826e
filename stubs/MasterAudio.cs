// Stand-in for the Master Audio library: records the sounds played, the bus volumes and the playlist's mute state.
using System.Collections.Generic;
using UnityEngine;

public static class MasterAudio
{
	public static readonly List<string> Played = new List<string>();
	public static readonly Dictionary<string, float> BusVolumes = new Dictionary<string, float>();
	public static bool PlaylistMuted;

	public static void PlaySound(string soundName) { Played.Add(soundName); }
	public static void PlaySound3DAtTransform(string soundName, Transform sourceTrans) { Played.Add(soundName); }
	public static void SetBusVolumeByName(string busName, float newVolume) { BusVolumes[busName] = newVolume; }
	public static void MutePlaylist() { PlaylistMuted = true; }
	public static void UnmutePlaylist() { PlaylistMuted = false; }
}
