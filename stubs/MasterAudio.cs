// Stands in for the MasterAudio sound plug-in (DarkTonic). A plain stand-in: the volumes are kept,
// custom events are accepted, nothing is played.

public static class MasterAudio {

	public static float MasterVolumeLevel = 1f;
	public static float PlaylistMasterVolume = 1f;

	// an event of the sound set-up (clicks, explosions, ...): no sound here
	public static void FireCustomEvent(string customEventName){
	}
}

namespace DarkTonic.MasterAudio {
	// placeholder, so that `using DarkTonic.MasterAudio;` names a namespace that exists
	public class MasterAudioPlaceholder {
	}
}
