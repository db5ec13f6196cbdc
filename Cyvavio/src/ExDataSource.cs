/*
 * Example data source that holds a list of strings, seeds it with 20 items on load and exposes it
 * through the flat item API. Every cell gets the same size from a delegate that shrinks as the
 * field n grows. AddItem appends an item and refreshes the whole view, while RemoveItem overwrites
 * one random entry and refreshes only that index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Cyvavio.Core.UI;
using System;


public class ExDataSource : DataSource {

  int n;
  private List<string> _Items = new List<string>();

  public void AddItem() {
    _Items.Add("4");
    RefreshData();
  }

  bool growstate = true;

  protected override void OnLoad() {
    for (int i = 0; i < 20; i++) {
      _Items.Add("item: " + i);
    }
    // The index is ignored; with a rect height of 400, n=0 gives 420, and n of 300 or more gives
    // 120.
    SetSizeForCellDelegate((i) => {
      return (((RectTransform)transform).rect.height + 20) - Mathf.Min(300, n);
    });
  }

  private IEnumerator RefreshUI() {

    while (true) {
      if (growstate) {
        n += 10;
        try {
          ListView.RefreshView(true);
        }
        catch {
        }

        if (n >= 300) {
          growstate = false;
        }
      }
      else {

        n -= 10;
        try {
          ListView.RefreshView(true);
        }
        catch {
        }

        if (n <= 0) {
          growstate = true;
        }
      }

      yield return null;
    }


  }

  public void RemoveItem() {
    var rnd = new System.Random();
    int idx = rnd.Next(0, _Items.Count);
    _Items[idx] = "99";
    RefreshDataAtIndex(idx);
  }

  public override System.Object GetItemAtIndex(int i) {
    return _Items[i];
  }

  public override int GetNumberOfItems() {
    return _Items.Count;
  }
}
