/*
 * Navigation view holding one background image in a public field.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;


public class sb_BackgroundView : View
{

  public OverdriveImage BackgroundImage;

}
