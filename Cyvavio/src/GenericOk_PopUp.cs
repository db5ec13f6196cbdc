/*
 * Ok pop-up whose body text comes from its pop-up args and whose button calls Kill. Initialize
 * keeps the value that follows the display-text key, then shows the text object with that value or
 * hides the object when no value came through.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericOk_PopUp : PopUpComponent
{
    public static readonly string kDisplayTextArgsKey = "<display-text>";
    
    [SerializeField] private Cyvavio.UI.OverdriveButton _OkButton;
    [SerializeField] private Cyvavio.UI.OverdriveText _DisplayText;
    string _DisplayString;

    /// <summary>
    /// The listener is added on enable and removed on disable, so repeated enable cycles never
    /// stack duplicate handlers.
    /// </summary>
    void OnEnable()
    {
        _OkButton.onClick.AddListener(OnOkButton);
    }

    void OnDisable()
    {
        _OkButton.onClick.RemoveListener(OnOkButton);
    }
    
    public override void Initialize()
    {
        ParseArgs();
        if (!string.IsNullOrEmpty(_DisplayString))
        {
            _DisplayText.text = _DisplayString;
            _DisplayText.gameObject.SetActive(true);
        }
        else
        {
            _DisplayText.gameObject.SetActive(false);
        }
    }

    protected override string GetArgValue(string arg, string key)
    {
        // Every occurrence of the key is removed, not only the prefix: "<display-text>Hello" gives
        // "Hello".
        arg = arg.Replace(key, string.Empty);
        return arg;
    }
    
    void ParseArgs()
    {
        if (args != null)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i].ToLower();
                if (arg.StartsWith(kDisplayTextArgsKey))
                {
                    _DisplayString = GetArgValue(args[i], kDisplayTextArgsKey);
                }
                else
                {
                    DAS.Warn(this.ToString()+(".ParseArgs"), "failed to match the arg: " + arg);
                }
            }
        }
    }
    
    void OnOkButton()
    {
        Kill();
    }
}
