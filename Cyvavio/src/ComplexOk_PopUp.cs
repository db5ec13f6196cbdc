/*
 * Ok pop-up that adds an optional title above the body text. Its Initialize runs the base
 * display-text parsing and visibility logic first, then scans the same args array again for the
 * title key, showing the title object only when a non-empty value was found and hiding it
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComplexOk_PopUp : GenericOk_PopUp
{
    public static readonly string kTitleTextArgsKey = "<title-text>";
    
    [SerializeField] private Cyvavio.UI.OverdriveText _TitleText;
    string _TitleString;

    public override void Initialize()
    {
        base.Initialize();
        ParseArgs();
        if (!string.IsNullOrEmpty(_TitleString))
        {
            _TitleText.text = _TitleString;
            _TitleText.gameObject.SetActive(true);
        }
        else
        {
            _TitleText.gameObject.SetActive(false);
        }
    }

    void ParseArgs()
    {
        if (args != null)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i].ToLower();
                // The key is matched against the lowercased arg, and a later matching arg
                // overwrites an earlier one.
                if (arg.StartsWith(kTitleTextArgsKey))
                {
                    _TitleString = GetArgValue(args[i], kTitleTextArgsKey);
                }
                else
                {
                    DAS.Warn(this.ToString()+(".ParseArgs"), "failed to match the arg: " + arg);
                }
            }
        }
    }
}
