/*
 * Hides its own GameObject when the back button is pressed, leaving it intact so it can be shown
 * again.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;
using Cyvavio;

public class DevProfileView : UnityEngine.MonoBehaviour
{
  [UnityEngine.SerializeField]
  private Button BackButton;

  // Use this for initialization
  void Start () 
  {
    BackButton.onClick.AddListener(() =>
    {
      OnBackButtonPressed();
    });
  }

  private void OnBackButtonPressed()
  {
    gameObject.SetActive(false);
  }
}
