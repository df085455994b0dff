/*
 * Sets the slider on this object from a Vector2's y, inverted. For example, y 0.25 gives 0.75, or
 * 0.75 × maxValue when the slider uses whole numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiSliderValueSink : MonoBehaviour {

	void Start () {
        slider = GetComponent<Slider>();
	}

    public void ChangeValue(Vector2 value) {
        if (slider) {
            if (slider.wholeNumbers) {
                slider.value = slider.maxValue * (1f-value.y);
            } else {
                slider.value = 1f-value.y;
            }
        }
    }

    private Slider slider;
}
