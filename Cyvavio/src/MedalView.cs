/*
 * Holds inspector references to a medal's icon image, caption text, XP image and XP text, and has
 * no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class MedalView : Cyvavio.Core.UI.Navigation.View {

    [SerializeField]
    public OverdriveImage   IconImage = null ;
    [SerializeField]
    public Text             CaptionText = null;
    [SerializeField]
    public OverdriveImage   XPImage;
    [SerializeField]
    public Text             XPText;
}
