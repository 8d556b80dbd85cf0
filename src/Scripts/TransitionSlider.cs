/*
 * Sets a slider and an image fill to one value; negative values are stored but leave both UI
 * elements unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionSlider : MonoBehaviour 
{
	public Image imageFill;
	public Slider slider;

	float _sliderValue;

	public float sliderValue
	{
		get 
		{
			return _sliderValue;
		}

		set 
		{
			_sliderValue = value;
			if (value >= 0) 
			{
				slider.value = value;
				imageFill.fillAmount = value;
			}
		}
	}

	public void UpdateSlider(float value)
	{
		sliderValue = value;
	}
}
