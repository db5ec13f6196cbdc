/*
 * Copies the value of the nearest Slider on this object or a parent into a text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValueDisplay : MonoBehaviour 
{
  [SerializeField]
  private Text text;

  public void SetText()
  {
    text.text = GetComponentInParent<Slider>().value.ToString();
  }
}
