/*
 * Shows a cent-prefixed coin amount, either set at once or counted toward the target by a
 * coroutine; _CurrentAmount holds the shown value, so a new animation starts from wherever the
 * previous one stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;

public class CoinLabel : Cyvavio.BaseBehaviour {

  [SerializeField]
  private OverdriveText _TextLabel;

  private int _CurrentAmount;
  private Coroutine _CoinCoroutine = null;

  public void SetCoinText(int amount, bool animate, string prefix = "") {
    if (animate) {
      if (_CoinCoroutine != null) {
        StopCoroutine(_CoinCoroutine);
      }
      _CoinCoroutine = StartCoroutine(AnimateCoinText(amount));
    }
    else {
      if (_CoinCoroutine != null) {
        StopCoroutine(_CoinCoroutine);
        _CoinCoroutine = null;
      }
      _CurrentAmount = amount;
      _TextLabel.text = prefix + "¢" + amount.ToString();
    }
  }


  private IEnumerator AnimateCoinText(int amount) {
    while (_CurrentAmount != amount) {
      int increment = _CurrentAmount >= amount ? -1 : 1;
      // Each step is a tenth of the remaining gap, at least 1: from 0 to 100 the value goes 10,
      // 19, 27 and so on, then moves in single steps once fewer than 20 remain.
      increment *= Mathf.Max(1, Mathf.Abs(amount - _CurrentAmount) / 10);
      _CurrentAmount += increment;
      _TextLabel.text = "¢" + _CurrentAmount.ToString();
      yield return new WaitForSeconds(Mathf.Min(0.05f, 1f / Mathf.Abs(amount - _CurrentAmount)));
    }
    yield return null;
  }

}
