/*
 * Shows a vehicle in one of two images, off or on its charger, beside a progress slider and a
 * status text; OnLoad resets all three so each load starts from an empty bar and the off-charger
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

/* View for the vehicle charging view.
*/
public class FTUEVehicleView : View
{
  public Slider ProgressBar;
  [SerializeField]
  private OverdriveImage _VehicleImageUp;
  [SerializeField]
  private OverdriveImage _VehicleImageDown;
  [SerializeField]
  private Slider _ProgressBar;
  [SerializeField]
  private Text _StatusText;

  public float ProgressBarValue { set { _ProgressBar.value = value; } }
  public string StatusText      { set { _StatusText.text = value;   } }

  protected override void OnLoad ()
  {
    base.OnLoad();
    ResetView();
  }

  public void ShowBar(bool isVisible)
  {
    _ProgressBar.gameObject.SetActive(isVisible);
  }

  /// <summary>
  /// Shows exactly one of the two images: the down image when on the charger, otherwise the up
  /// image.
  /// </summary>
  public void ShowOnCharger(bool isOnCharger)
  {
    if (isOnCharger)
    {
      _VehicleImageUp.gameObject.SetActive(false);    
      _VehicleImageDown.gameObject.SetActive(true);     
    }
    else
    {
      _VehicleImageUp.gameObject.SetActive(true);  
      _VehicleImageDown.gameObject.SetActive(false);  
    }
  }

  public void ResetView()
  {
    _ProgressBar.value = 0;
    _VehicleImageUp.gameObject.SetActive(true);
    _VehicleImageDown.gameObject.SetActive(false);
    _StatusText.text = string.Empty;
  }
}
