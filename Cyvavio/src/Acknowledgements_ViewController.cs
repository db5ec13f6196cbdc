/*
 * Shows acknowledgement text one section at a time, with previous and next buttons stepping
 * through sections loaded from numbered resource files. OnLoad fills the section list first and
 * then wires the buttons. Each click moves the shared index, recomputes which buttons are
 * interactable and redraws the text. The text is resized on each redraw so the scroll view can
 * scroll the whole section.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System;
using Cyvavio.Core.UI.Components;
using UnityEngine.Events;

public class Acknowledgements_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
	bool wasNavBarHidden;
	/// <summary>
	/// Index into _sections of the section on screen. It starts at 0 and is kept in range only by
	/// the buttons' interactable state.
	/// </summary>
	int _currentArrayIndex;

	List<string> _sections = new List<string>();

	[SerializeField]
	Text AcknowledgementsText;
	[SerializeField]
	CyvavioButton _previousButton;
	[SerializeField]
	CyvavioButton _nextButton;
	[SerializeField]
	ScrollRect _scrollRect;

	protected override void OnLoad()
	{
		base.OnLoad();

		// The button handlers only change the index; the bounds come from interactable being set
		// here and in OnAcknowledgementsButtonClick.
		LoadAcknowledgements();

		_nextButton.onClick.AddListener( delegate
		{
			_currentArrayIndex++;
			OnAcknowledgementsButtonClick();
		} );

		_previousButton.onClick.AddListener( delegate
		{
			_currentArrayIndex--;
			OnAcknowledgementsButtonClick();
		} );

		// The previous button starts disabled; next is enabled only when a second section exists.
		_previousButton.interactable = false;
		_nextButton.interactable = _sections.Count > 1;
	}

	private void LoadAcknowledgements()
	{
		// Reads acknowledgements-00.txt, acknowledgements-01.txt and so on in order, and stops at
		// the first missing number, so a gap hides every later file. At most 100 files (00 to 99)
		// are read.
		for( int i = 0; i < 100; i++ )
		{
			var acknowledgementFile = string.Format( "acknowledgements/acknowledgements-{0:00}.txt", i );
			string path = Cyvavio.DriveEngine.Platform.GetPathForResource( acknowledgementFile );

			if (File.Exists(path))
			{
				string text = File.ReadAllText(path);
				_sections.Add(text);
			}
			else
			{
				// A missing first file logs an error and returns before SetAcknowledgementsText,
				// so the list stays empty and the text is left unchanged.
				if( i == 0 )
				{
					DAS.Error( "Acknowledgements_ViewController", "Acknowledgements text does not exist. path ='" + path + "'" );
					return;
				}
				else
				{
					break;
				}
			}
		}
		SetAcknowledgementsText();
	}

	private void SetAcknowledgementsText()
	{
		AcknowledgementsText.text = _sections[_currentArrayIndex];

		//Set size of acknowledgements text so the scrollrect will know the size of the text
		int numLines = AcknowledgementsText.text.Split('\n').Length;
		int fontSize = AcknowledgementsText.fontSize;
		// Each line gets 110% of the font size in integer math: 40 lines at size 20 give 40 * 22 =
		// 880.
		int preferredHeight = numLines * ((fontSize * 110) / 100);
		AcknowledgementsText.GetComponent<LayoutElement>().preferredHeight = preferredHeight;

		RectTransform textRect = AcknowledgementsText.GetComponent<RectTransform>();
		textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredHeight);

		// Scrolls back to the top so a newly shown section starts at its first line.
		_scrollRect.verticalNormalizedPosition = 1f;
	}

	private void OnAcknowledgementsButtonClick()
	{
		_previousButton.interactable = _currentArrayIndex > 0;
		_nextButton.interactable = _currentArrayIndex < _sections.Count - 1;
		SetAcknowledgementsText();
	}

}
