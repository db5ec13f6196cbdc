/*
 * One editable row for a single script parameter, found by reflection two levels deep. A property
 * of SdkScriptConfig gives a parameter object, and a property of that object is the value shown.
 * SetType must be called first: it stores both properties and shows a toggle for booleans or a
 * numeric input field for byte, short, int, float and double. SetValueFromConfig then copies the
 * value into the control, and SetConfigFromValue writes the edited value back into a config.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;
using BaseStation;

public class SdkScriptConfigGenericElement : MonoBehaviour
{
  [SerializeField]
  Text _LabelText;
  [SerializeField]
  InputField _InputField;
  [SerializeField]
  Toggle _Toggle;
  PropertyInfo _ScriptConfigType;
  PropertyInfo _PropertyInfo;

  TypeCode _TypeCode;

  void Start()
  {
  }

  void Update()
  {
  }

  public bool SetType(PropertyInfo scriptPropertyInfo, PropertyInfo paramPropertyInfo)
  {
    _ScriptConfigType = scriptPropertyInfo;
    _PropertyInfo = paramPropertyInfo;

    _LabelText.text = _PropertyInfo.Name;

    // The type code decides which control is shown, and later how the value is read and written.
    _TypeCode = Type.GetTypeCode(_PropertyInfo.PropertyType);

    switch (_TypeCode)
    {
      case TypeCode.Boolean:
        _Toggle.gameObject.SetActive(true);
        _InputField.gameObject.SetActive(false);
        break;
      case TypeCode.Byte:
      case TypeCode.Int16:
      case TypeCode.Int32:
        _Toggle.gameObject.SetActive(false);
        _InputField.gameObject.SetActive(true);
        _InputField.contentType = InputField.ContentType.IntegerNumber;
        // Numeric fields start with default text, so a field the user never edits still parses.
        _InputField.text = "0";
        break;
      case TypeCode.Single:
      case TypeCode.Double:
        _Toggle.gameObject.SetActive(false);
        _InputField.gameObject.SetActive(true);
        _InputField.contentType = InputField.ContentType.DecimalNumber;
        _InputField.text = "0.0";
        break;
      default:
        DAS.Debug("SdkScriptConfigGenericElement: Unsupported Type!",
          "SdkVehicleScriptPanel wasasked to handle a script parameter of unknown type.");
        // An unsupported type returns false and leaves both controls as they were.
        return false;
    }
    return true;
  }

  public bool SetValueFromConfig(SdkScriptConfig config)
  {
    // Reads the parameter object from the config first, then the single value from that object.
    var configParamElement = _ScriptConfigType.GetValue(config, null);
    var paramValue = _PropertyInfo.GetValue(configParamElement, null);
    switch(_TypeCode)
    {
      case TypeCode.Boolean:
        _Toggle.isOn = (bool)paramValue;
        break;
      case TypeCode.Byte:
      case TypeCode.Int16:
      case TypeCode.Int32:
      case TypeCode.Single:
      case TypeCode.Double:
        _InputField.text = paramValue.ToString();
        break;
      default:
        DAS.Debug("SdkScriptConfigGenericElement: Unsupported Type!",
            "SdkVehicleScriptPanel wasasked to handle a script parameter of unknown type.");
      return false;
    }
    return true;
  }

  public void SetConfigFromValue(SdkScriptConfig config)
  {
    object newValue;
    // An active input field means SetType chose a numeric type; otherwise the value comes from the
    // toggle.
    if (_InputField.IsActive())
    {
      // Input not parsable as the property type, such as empty text or a value out of its range,
      // leaves this parameter unchanged, and the other rows still apply.
      try
      {
        // Converts to the exact property type, so "12" becomes 12, while "300" fails for a byte
        // with OverflowException.
        newValue = Convert.ChangeType(_InputField.text, _PropertyInfo.PropertyType);
      }
      catch (FormatException)
      {
        return;
      }
      catch (OverflowException)
      {
        return;
      }
    }
    else
    {
      newValue = _Toggle.isOn;
    }
    var originalConfigParams = _ScriptConfigType.GetValue(config, null);
    _PropertyInfo.SetValue(originalConfigParams, newValue, null);
    // If the parameter object is a struct, GetValue returned a boxed copy, so writing it back is
    // what stores the change in the config. If it is a class, this reassigns the same instance.
    _ScriptConfigType.SetValue(config, originalConfigParams, null);
  }
}
