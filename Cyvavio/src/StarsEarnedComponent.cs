/*
 * Lets the player pick one of three stars and shows a given earned-star count. Each star's button
 * calls SelectStar, which moves a selection frame onto that star and reports the index through
 * OnSelectedIndexChange.
 */
using UnityEngine;

/// <summary>
/// Onboarding Prototype:  Act I Story Launch fake-stars needed to pass the level.
/// </summary>
public class StarsEarnedComponent : Cyvavio.BaseBehaviour {

  public delegate void IndexChangedDelegate(int stars);
  public event IndexChangedDelegate OnSelectedIndexChange;
  
  [SerializeField] Sprite Unearned;
  [SerializeField] Sprite Earned;

  [SerializeField] OverdriveImage Star1;
  [SerializeField] OverdriveImage Star2;
  [SerializeField] OverdriveImage Star3;

  [SerializeField] GameObject _SelectedFrame;

  private int _SelectedIndex;

  public int SelectedIndex { get { return _SelectedIndex; } }

  protected override void OnLoad()
  {
    // Each star needs a Button component on its GameObject, and indexes 0 to 2 map to Star1 to
    // Star3.
    Star1.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
      () => {SelectStar(0);}
    );

    Star2.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
      () => {SelectStar(1);}
    );

    Star3.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
      () => {SelectStar(2);}
    );
  }

  void SelectIndex(int index)
  {
    _SelectedIndex = index;

    if (OnSelectedIndexChange != null) {
      OnSelectedIndexChange(index);
    }
  }

  public void SelectStar(int index)
  {
    // Star1 is the default, so an index outside 0 to 2 puts the frame on Star1 while still
    // recording and reporting that index.
    RectTransform selectedRect = Star1.transform as RectTransform;
    switch (index) {
      case 0:
        selectedRect = Star1.transform as RectTransform;
        break;
      case 1:
        selectedRect = Star2.transform as RectTransform;
        break;
      case 2:
        selectedRect = Star3.transform as RectTransform;
        break;
    }

    // Reparenting without keeping world position, then zeroing the anchored position, places the
    // frame at the chosen star's anchor point.
    _SelectedFrame.transform.SetParent(selectedRect, false); 
    (_SelectedFrame.transform as RectTransform).anchoredPosition = new Vector2(0,0);

    SelectIndex(index);
  }

  public void SetStars(int i)
  {
    // All stars are reset first, so SetStars(2) leaves Star3 unearned even after an earlier
    // SetStars(3). Values outside 1 to 3 show no earned stars.
    Star1.sprite = Unearned;
    Star2.sprite = Unearned;
    Star3.sprite = Unearned;

    switch(i){
      case 1:
        Star1.sprite = Earned;
        break;
      case 2:
        Star1.sprite = Earned;
        Star2.sprite = Earned;
        break;
      case 3:
        Star1.sprite = Earned;
        Star2.sprite = Earned;
        Star3.sprite = Earned;
        break;
    }
  }
}//end StarsEarnedComponent class
