/*
 * A test navigation bar that adds a Next button field to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;
using DG.Tweening;


public class TestNavControllerBar : NavigationBar
{
  public Button NextButton;

}
