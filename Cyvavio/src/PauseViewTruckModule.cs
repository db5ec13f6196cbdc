/*
 * Holds the text that shows the truck's remaining charge on the pause view.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PauseViewTruckModule : View
{
  public Text ChargeRemainingText;
}
