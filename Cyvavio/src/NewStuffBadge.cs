/*
 * Shows the badge with its count when the count is positive, and hides its GameObject for zero or
 * negative counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewStuffBadge : Cyvavio.BaseBehaviour {
  [SerializeField]
  Text countText = null;
  
  public void newStuff(int count) {

    if (count <= 0) {
      gameObject.SetActive(false);
    }
    else {
      gameObject.SetActive(true);
      countText.text = count.ToString();
    }
  }
}
