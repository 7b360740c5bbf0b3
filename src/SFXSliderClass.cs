/*
 * On start, sets the attached slider to the SFX volume held by BGMClass.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXSliderClass : MonoBehaviour
{
	private Slider slider;
	
	// Use this for initialization
	void Start() 
	{
		slider = GetComponent<Slider>();
		slider.value = BGMClass.instance.curSfxVolume;
	}
}
