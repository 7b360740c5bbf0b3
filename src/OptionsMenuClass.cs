using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuClass : MonoBehaviour
{
	// Defines game's options menu behaviour
	
	public Toggle bgmMuteToggle;		// Mute buttons
	public Toggle sfxMuteToggle;		
	public Slider bgmSlider;			// Volume sliders
	public Slider sfxSlider;
	public Slider brightnessSlider;		// Change the brightness by changing the alpha of a panel
	public Toggle fullScreenToggle;		// Change to full screen
	public Toggle ctrAToggle;			// Control methodsToggles
	public Toggle ctrBToggle;
	
	// Mute BGM
	public void BGMMute() {
		// If the mute toggle is "on", lock the volume slider
		if (bgmMuteToggle.isOn) {
            bgmSlider.interactable = false;
		} else {
            bgmSlider.interactable = true;
		}
	}
	// Mute SFX
	public void SFXMute() {
		// If the mute toggle is "on", lock the volume slider
		if (sfxMuteToggle.isOn) {
            sfxSlider.interactable = false;
		} else {
            sfxSlider.interactable = true;
		}
	}

	// Change to Fullscreen Mode
	public void FullScreen() {
		// If the fullscreen toggle is "on", make it full screen
		if (fullScreenToggle.isOn) {
			Screen.fullScreen = true;
		} else { 
			Screen.fullScreen = false;
		}
	}

	//Change to control method A: 1) W/D - foward, A - left, S - right, Left click: rock, Right click: right,
		// Space/Shift: eat, E: Continue, Q: abduction zone
	public void ControlASelect() {
		// If Control method A toggle is clicked, change control method to Control method A,
		// and disable Control method B toggle
		if (!ctrAToggle.isOn) {
			GlobalManager.instance.controlType = 1;
			ctrBToggle.isOn = true;
		}
		// If Control method B toggle is still pressed after clicking Control method A toggle,
		// disable Control method B toggle
		else if (ctrAToggle.isOn) {
			GlobalManager.instance.controlType = 2;
			ctrBToggle.isOn = false;
		}
		// The control type follows the toggle that is left on
		GlobalManager.instance.controlType = ctrAToggle.isOn ? 1 : 2;
	}
	//Change to control method B : 1) A - forwards, Left/Right turns, Left: rock, Right: throw, Space: eat/shift
		// E: Continue, Q: toggle abduction zone
	public void ControlBSelect() {
		// If Control method B Toggle is clicked, change control method to Control method B
		// and Disable Control Method A Toggle
		if (!ctrBToggle.isOn) {
			GlobalManager.instance.controlType = 2;
			ctrAToggle.isOn = true;
		}
		// If Control method A toggle is still pressed after clicking Control method B toggle,
		// disable control method A toggle
		else if (ctrBToggle.isOn) {
			GlobalManager.instance.controlType = 1;
			ctrAToggle.isOn = false;
		}
		GlobalManager.instance.controlType = ctrBToggle.isOn ? 2 : 1;
	}
}
