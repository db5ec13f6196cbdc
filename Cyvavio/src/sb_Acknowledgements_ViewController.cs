/*
 * Shows acknowledgement text files one page at a time with previous and next buttons. On
 * transition in, numbered files are read into _sections until the first gap, and the first one is
 * shown. Each button click moves the index and resizes the text so the scroll view fits it.
 */
using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;

public class sb_Acknowledgements_ViewController : ViewController {

  private bool wasNavBarHidden;

  [SerializeField]
  private Text  AcknowledgementsText;

  [SerializeField]
  private Cyvavio.UI.OverdriveButton _previousButton;

  [SerializeField]
  private Cyvavio.UI.OverdriveButton _nextButton;

  private int _currentArrayIndex;

  [SerializeField]
  private ScrollRect _scrollRect;

  private List<string> _sections = new List<string>();

  protected override void WillTransitionIn() {

    LoadAcknowledgements();

    _nextButton.onClick.AddListener(() => {
      _currentArrayIndex++;
      OnAcknowledgementsButtonClick();
    });

    _previousButton.onClick.AddListener(() => {
      _currentArrayIndex--;
      OnAcknowledgementsButtonClick();
    });

    _previousButton.interactable = false;

  }

  /// <summary>
  /// Loads the acknowledgements.
  /// </summary>
  private void LoadAcknowledgements() {
    // Files are numbered acknowledgements-00.txt through -99.txt; reading stops at the first
    // missing number, and a missing -00 logs an error and returns before any text is set.
    for (int i = 0; i < 100; ++i) {
      string relativePath = string.Format("acknowledgements/acknowledgements-{0:00}.txt", i);
      string path = Cyvavio.DriveEngine.Platform.GetPathForResource(relativePath);
      if (System.IO.File.Exists(path)) {
        string fileContents = System.IO.File.ReadAllText(path);
        _sections.Add(fileContents);
      }
      else {
        if (i == 0) {
          DAS.Error("Acknowledgements_ViewController", "Acknowledgements text does not exist. path ='" + path + "'");
          return;
        }
        else {
          // no more sections
          i = 100;
        }
      }
    }
    SetAcknowledgementsText();
  }

/// <summary>
/// Sets the acknowledgements text.
/// </summary>
  private void SetAcknowledgementsText(){

    AcknowledgementsText.text = _sections[_currentArrayIndex];

    //Offset the ScrollRect to match the layout 
    int newLineChars =AcknowledgementsText.text.Split('\n').Length;
    int fontSize = AcknowledgementsText.fontSize;
    // Height is estimated as the line count times 110% of the font size in integer math: 40 lines
    // at font size 20 give 40 * 22 = 880.
    int newHeight = newLineChars * (fontSize * 110 /100);

    AcknowledgementsText.GetComponent<LayoutElement>().preferredHeight = newHeight;
    RectTransform rt = AcknowledgementsText.GetComponent<RectTransform>();
    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);

    // A value of 1 scrolls the view back to the top of the new page.
    _scrollRect.verticalNormalizedPosition = 1f;
  }

  /// <summary>
  /// The caller has already moved the index; previous is enabled above 0 and next below the last
  /// index, e.g. with 3 sections next is disabled at index 2.
  /// </summary>
  private void OnAcknowledgementsButtonClick() {
     
    _previousButton.interactable = _currentArrayIndex > 0;
    _nextButton.interactable = _currentArrayIndex < _sections.Count -1 ;

    SetAcknowledgementsText();
  }

}
