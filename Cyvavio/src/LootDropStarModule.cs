/*
 * Three star images start fully transparent in Awake, and ShowStar reveals one of them by its
 * zero-based index.
 */
using Cyvavio.Audio;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LootDropStarModule : Cyvavio.Core.UI.Navigation.View
{

  [SerializeField]
  private OverdriveImage _Star1;

  [SerializeField]
  private OverdriveImage _Star2;

  [SerializeField]
  private OverdriveImage _Star3;

  protected override void Awake()
  {
    base.Awake();
    // White with zero alpha hides each star, and the fade only raises alpha.
    Color color = new Color(1, 1, 1, 0);
    _Star1.color = color;
    _Star2.color = color;
    _Star3.color = color;
  }

  /// <summary>
  /// Fades in the star at the given index
  /// </summary>
  public void ShowStar(int value)
  {
    // Values outside 0 to 2 change nothing.
    switch (value)
    {
      case 0:
        FadeIn(_Star1);
        break;
      case 1:
        FadeIn(_Star2);
        break;
      case 2:
        FadeIn(_Star3);
        break;
    }
  }

  private Tween FadeIn(Image img)
  {
    // A 0.01 s fade is effectively instant.
    return img.DOFade(1, 0.01f);
  }

}
