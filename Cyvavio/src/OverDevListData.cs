/*
 * Holds the close, clear and title controls of a list panel and empties its container.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverDevListData : MonoBehaviour {

  [SerializeField]  public Button CloseButton;

  public GameObject ListContainer;
  public GameObject ListObject;
  public Text TitleText;
  public Button ClearButton;

  public void ResetList() {
    int count = ListContainer.transform.childCount;
    // Counts down and stops at index 1, so the first child remains.
    for (int i = count - 1; i > 0; i--) {
      Destroy(ListContainer.transform.GetChild(i).gameObject);
    }
  }

}
