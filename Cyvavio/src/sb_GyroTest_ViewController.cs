/*
 * Gyroscope test screen. On transition in, it enables the gyroscope and shows whether Unity
 * reports gyroscope support. Every frame while the gyroscope is enabled, it displays the attitude
 * as Euler angles. On transition out, it disables the gyroscope again.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class sb_GyroTest_ViewController : ViewController {
    [SerializeField]
    private OverdriveText            _SupportedStatusText;
    [SerializeField]
    private OverdriveText            _GyroValuesText;

    public Button CloseButton;
    

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();
        string baseString = string.Empty;
        Input.gyro.enabled = true;
        this._SupportedStatusText.text = string.Format("{0}", CheckIfSupported( baseString));
    }

    protected override void DidTransitionOut() 
    {
        base.DidTransitionOut();
        Input.gyro.enabled = false;
    }
    // Update is called once per frame
    void Update () {
        if (Input.gyro.enabled)
        {
            // attitude is a quaternion; eulerAngles gives its rotation in degrees for each axis.
            _GyroValuesText.text = Input.gyro.attitude.eulerAngles.ToString();
        }
	}
    /// <summary>
    /// Appends a rich-text status, green when supported and red otherwise, to whatever string is
    /// passed in.
    /// </summary>
    private string CheckIfSupported(string baseString)
    {
        if (SystemInfo.supportsGyroscope)
        {
            baseString += "Unity reports Gyro <b><color=#008000ff>Supported!</color></b>";
        }
        else
        {
            baseString+= "Unity reports Gyro <b><color=#ff0000ff>Not Supported</color></b>";
        }
        return baseString;
    }

    /// <summary>
    /// Turns the gyroscope on, then appends whether it reads back as enabled.
    /// </summary>
    private string CheckIfEnabled( string baseString )
    {
        Input.gyro.enabled = true;
        if( Input.gyro.enabled)
        {
            baseString += "\n and Gyro <b><color=#008000ff>Enabled!</color></b>";
        }else
        {
            baseString +="\n and Gyro <b><color=#ff0000ff>Not Enabled!</color></b>";
        }
        return baseString;
    }
}
