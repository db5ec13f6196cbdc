/*
 * Base debug page: subclasses gather label and value strings in LoadInfo and pass them to
 * DrawItems, which clones the Label and Value templates into one row per entry.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ODDPage : BaseBehaviour {

	const float left = 255;
	const float height = 70;
	
	public Text Label;
	public Text Value;

	float top = -30;

  public virtual void LoadInfo(DevInfo devInfo) {

  }

	/// <summary>
	/// Rows step down 70 units from a top of -30, so row 2 sits at y -170. values must hold at
	/// least as many entries as labels.
	/// </summary>
	public void DrawItems(List<string> labels, List<string> values) {
		for (var x = 0; x < labels.Count; x++) {
			var off = x*height;
			var txt = Instantiate(Label);
			txt.rectTransform.anchoredPosition = new Vector2(left,  top - off);
			txt.text = labels[x].ToUpper() + ": ";
			txt.rectTransform.sizeDelta = new Vector2(450, 61);
			txt.transform.SetParent(gameObject.transform);
			txt.transform.localScale = new Vector3(1, 1, 1);

			var val = Instantiate(Value);
			val.rectTransform.anchoredPosition = new Vector2(1010, top - off);
			val.rectTransform.sizeDelta = new Vector2(1000, 61);
			val.text = values[x];
			val.transform.SetParent(gameObject.transform);
			val.transform.localScale = new Vector3(1, 1, 1);

		}
	}
}
