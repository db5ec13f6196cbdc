/*
 * Holds a status label that callers set or clear, and exposes a skip button for other code to wire
 * up.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;

public class sb_FTUE_Status_View : View {
    [SerializeField] private OverdriveText _StatusText;

    public OverdriveButton SkipButton;

    public void SetStatusText(string text) {
        _StatusText.text = text;
    }

    public void ResetText() {
        _StatusText.text = string.Empty;
    }
}
