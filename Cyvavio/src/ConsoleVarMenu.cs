using Cyvavio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ConsoleVarMenu : MonoBehaviour
{
  private static List<ConsoleVarEntry> _localDotNetVars = new List<ConsoleVarEntry>();
  private static List<ConsoleVarEntry> _hiddenDotNetVars = new List<ConsoleVarEntry>();
  private bool _isOpen;
  private bool _isMouseDownAndModifying;
  private OverdriveImage _blockingImage;
  private ConsoleVarMenu.IConsoleVarMenuEntry[] _consoleMenuEntries;
  private Vector2 _scrollPosition = Vector2.zero;
  private Vector2 _scrollPositionOutputWindow = Vector2.zero;
  private Rect _consoleVarWindowRect;
  private Rect _outputWindowRect;
  private Rect _filterWindowRect;
  private string _outputWindowText = string.Empty;
  private string _filterWindowText = string.Empty;
  private bool _isMainWindowFocused = true;
  private int _numCategories;
  private Dictionary<string, bool> _shouldShowEntry = new Dictionary<string, bool>();
  private const int k_ScrollAreaHeader = 20;
  private const int k_ScrollAreaFooter = 5;
  private const int k_ScrollAreaBorder = 25;
  private const int k_ScrollBarWidth = 16;
  private const int k_InnerWindowBorderX = 3;
  private GUIStyle _guiStyleBox;
  private GUIStyle _guiStyleButton;
  private GUIStyle _guiStyleHorizontalSlider;
  private GUIStyle _guiStyleHorizontalSliderThumb;
  private GUIStyle _guiStyleLabel;
  private GUIStyle _guiStyleTextArea;
  private GUIStyle _guiStyleTextField;
  private GUIStyle _guiStyleWindow;
  private bool _areGuiStylesInitialized;
  private static ConsoleVarMenu.CVarInt k_ShowHiddenConsoleOptions = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu", "ShowHiddenOptions", 0, 1, false);
  private static ConsoleVarMenu.CVarInt k_OutputNumLinesToFocus = ConsoleVarMenu.CreateCVarInt(5, "Console.Output", "NumLinesToFocus", 0, 20, false);
  private static ConsoleVarMenu.CVarInt k_ExtraVarSpacing = ConsoleVarMenu.CreateCVarInt(2, "Console.Menu", "ExtraVarSpacing", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ItemHeightOffset = ConsoleVarMenu.CreateCVarInt(10, "Console.Menu", "ItemHeightOffset", -30, 50, true);
  private static ConsoleVarMenu.CVarInt k_ExtraSliderOffsetY = ConsoleVarMenu.CreateCVarInt(-5, "Console.Menu", "SliderOffsetY", -50, 50, true);
  private static ConsoleVarMenu.CVarInt k_ResetButtonWidth = ConsoleVarMenu.CreateCVarInt(20, "Console.Menu", "ResetButtonWidth", 0, 100, false);
  private static ConsoleVarMenu.CVarInt k_CategoryIndentMin = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu_Widths", "CategoryIndentMin", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_CategoryIndentPercent = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu_Widths", "CategoryIndentPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_VarNameIndentMin = ConsoleVarMenu.CreateCVarInt(18, "Console.Menu_Widths", "VarNameIndentMin", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_VarNameIndentPercent = ConsoleVarMenu.CreateCVarInt(2, "Console.Menu_Widths", "VarNameIndentPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ItemSpacingXMin = ConsoleVarMenu.CreateCVarInt(9, "Console.Menu_Widths", "ItemSpacingXMin", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ItemSpacingXPercent = ConsoleVarMenu.CreateCVarInt(1, "Console.Menu_Widths", "ItemSpacingXPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarNameWidthMin = ConsoleVarMenu.CreateCVarInt(400, "Console.Menu_Widths", "VarNameWidthMin", 50, 600, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarNameWidthPercent = ConsoleVarMenu.CreateCVarInt(33, "Console.Menu_Widths", "VarNameWidthPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleSliderWidthMin = ConsoleVarMenu.CreateCVarInt(320, "Console.Menu_Widths", "SliderWidthMin", 50, 600, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleSliderWidthPercent = ConsoleVarMenu.CreateCVarInt(41, "Console.Menu_Widths", "SliderWidthPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleToggleAndNumberWidthMin = ConsoleVarMenu.CreateCVarInt(150, "Console.Menu_Widths", "ToggleAndNumWidthMin", 50, 600, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleToggleAndNumberWidthPercent = ConsoleVarMenu.CreateCVarInt(20, "Console.Menu_Widths", "ToggleAndNumWidthPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleFuncTextWidthMin = ConsoleVarMenu.CreateCVarInt(420, "Console.Menu_Widths", "FuncTextWidthMin", 50, 600, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleFuncTextWidthPercent = ConsoleVarMenu.CreateCVarInt(47, "Console.Menu_Widths", "FuncTextWidthPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleFuncCallWidthMin = ConsoleVarMenu.CreateCVarInt(65, "Console.Menu_Widths", "FuncCallWidthMin", 20, 200, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleFuncCallWidthPercent = ConsoleVarMenu.CreateCVarInt(14, "Console.Menu_Widths", "FuncCallWidthPercent", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarWindowFontSize = ConsoleVarMenu.CreateCVarInt(18, "Console.Menu", "FontSizeWindow", 5, 50, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarFontSize = ConsoleVarMenu.CreateCVarInt(25, "Console.Menu", "FontSize", 5, 50, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarOutputFontSize = ConsoleVarMenu.CreateCVarInt(20, "Console.Menu", "FontSizeOutput", 5, 50, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarWidthsUsePercentOnly = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu_Widths", "UsePercentOnly", 0, 1, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarWidthsUseMinWidthOnly = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu_Widths", "UseMinWidthOnly", 0, 1, true);
  private const bool k_HideConsoleMenuOptions = true;
  private Vector2 _touchDragInitialScrollPos = Vector2.zero;
  private bool _touchDragIsOnMainWindow;
  private Vector2 _touchDragInitialPos = Vector2.zero;

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetVarCount();

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetFunctionCount();

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetMaxVarNameLen();

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetMaxFunctionNameLen();

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetMaxCategoryNameLen();

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetMaxFunctionSignatureLen();

  [DllImport("DriveEngine")]
  private static extern byte NativeCyvavioUtilConsoleGetVar(int varIndex, out int outNamesLength, out IntPtr outName, out int outCategoriesLength, out IntPtr outCategory, out double outMinValue, out double outMaxValue, out byte outIsToggleable, out byte outIsIntegerType, out byte outIsSignedType);

  [DllImport("DriveEngine")]
  private static extern byte NativeCyvavioUtilConsoleGetFunction(int functIndex, out int outNamesSize, [MarshalAs(UnmanagedType.LPStr)] out IntPtr outName, out int outCategoriesSize, [MarshalAs(UnmanagedType.LPStr)] out IntPtr outCategory, out int outSignaturesSize, [MarshalAs(UnmanagedType.LPStr)] out IntPtr outSignature);

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleToggleValue(string varName);

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleResetAllToDefault();

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleResetValueToDefault(string varName);

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleIsDefaultValue(string varName);

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleSetValueWithString(string varName, string inString);

  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetVarValueString(string varName, StringBuilder outBuffer, uint outBufferLen);

  [DllImport("DriveEngine")]
  private static extern double NativeCyvavioUtilConsoleGetVarValueAsDouble(string varName);

  [DllImport("DriveEngine")]
  private static extern long NativeCyvavioUtilConsoleGetVarValueAsInt64(string varName);

  [DllImport("DriveEngine")]
  private static extern ulong NativeCyvavioUtilConsoleGetVarValueAsUInt64(string varName);

  [DllImport("DriveEngine")]
  [return: MarshalAs(UnmanagedType.U4)]
  private static extern uint NativeCyvavioUtilConsoleCallFunction(string funcName, string funcArgs, [MarshalAs(UnmanagedType.U4)] uint outBufferLen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder outBuffer);

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleLoadVars();

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleSaveVars();

  public static void CallConsoleFunction(string functionName, string inputText)
  {
    ConsoleVarMenu.NativeCyvavioUtilConsoleCallFunction(functionName, inputText, 0U, null);
  }

  public static void SetVarWithString(string varName, string inString)
  {
    ConsoleVarMenu.NativeCyvavioUtilConsoleSetValueWithString(varName, inString);
  }

  public static double GetVarAsDouble(string varName)
  {
    return ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsDouble(varName);
  }

  public static long GetVarAsInt64(string varName)
  {
    return ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsInt64(varName);
  }

  public static ulong GetVarAsUInt64(string varName)
  {
    return ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsUInt64(varName);
  }

  public static bool GetVarAsBool(string varName)
  {
    return (long) ConsoleVarMenu.GetVarAsUInt64(varName) != 0L;
  }

  private static string ConsoleGetVarValueString(string varName)
  {
    // Values longer than the 256-character buffer are limited by the native side through the
    // length passed in.
    uint capacity = 256;
    StringBuilder varNewStringBuilder = StringUtils.GetNewStringBuilder((int) capacity);
    ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueString(varName, varNewStringBuilder, capacity);
    return varNewStringBuilder.ToString();
  }

  private static ConsoleVarMenu.CVarInt CreateCVarInt(int defaultVal, string categoryName, string inName, int minValue, int maxValue, bool isHiddenVar = false)
  {
    ConsoleVarMenu.CVarInt cvarInt = new ConsoleVarMenu.CVarInt(defaultVal);
    bool flag1 = true;
    bool flag2 = true;
    // Every local var is treated as a signed integer; a var with range exactly 0 to 1 becomes a
    // toggle button instead of a slider and text field.
    bool flag3 = flag1 && minValue == 0 && maxValue == 1;
    ConsoleVarMenu.ConsoleVarEntry consoleVarEntry = new ConsoleVarMenu.ConsoleVarEntry(inName, categoryName, minValue, maxValue, flag3, flag1, flag2, cvarInt);
    // Hidden vars are listed only while ShowHiddenOptions is nonzero; all the layout tuning vars
    // are registered as hidden.
    if (isHiddenVar)
      ConsoleVarMenu._hiddenDotNetVars.Add(consoleVarEntry);
    else
      ConsoleVarMenu._localDotNetVars.Add(consoleVarEntry);
    return cvarInt;
  }

  private static string MarshalledByteArrayToString(byte[] inByteArray)
  {
    // Native name and category buffers are copied with their reported length, which counts a
    // trailing terminator byte; dropping the last character strips it. A length of 0 or 1 gives an
    // empty string.
    string str = Encoding.UTF8.GetString(inByteArray);
    int length = str.Length;
    if (length > 1)
      return str.Substring(0, length - 1);
    return string.Empty;
  }

  public void UpdateConsoleVarData()
  {
    uint num1 = ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarCount();
    uint num2 = ConsoleVarMenu.NativeCyvavioUtilConsoleGetFunctionCount();
    bool flag = ConsoleVarMenu.k_ShowHiddenConsoleOptions.Value != 0;
    uint num3 = (uint) ((ConsoleVarMenu._localDotNetVars.Count + (flag ? ConsoleVarMenu._hiddenDotNetVars.Count : 0)));
    uint index1 = (uint) ((long) num1 + (long) num2 + (long) num3);
    // A count-only check means a change in membership with the same total keeps the old entries.
    // Toggling ShowHiddenOptions changes the total, which forces a rebuild.
    if (this._consoleMenuEntries == null || index1 != this._consoleMenuEntries.Length)
    {
      this._consoleMenuEntries = new ConsoleVarMenu.IConsoleVarMenuEntry[(long) index1];
      int index2 = 0;
      for (int index3 = 0; index3 < num1; ++index3)
      {
        int outNamesLength;
        IntPtr outName;
        int outCategoriesLength;
        IntPtr outCategory;
        double outMinValue;
        double outMaxValue;
        byte outIsToggleable;
        byte outIsIntegerType;
        byte outIsSignedType;
        ConsoleVarMenu.NativeCyvavioUtilConsoleGetVar(index3, out outNamesLength, out outName, out outCategoriesLength, out outCategory, out outMinValue, out outMaxValue, out outIsToggleable, out outIsIntegerType, out outIsSignedType);
        byte[] destination1 = new byte[outNamesLength];
        Marshal.Copy(outName, destination1, 0, outNamesLength);
        byte[] destination2 = new byte[outCategoriesLength];
        Marshal.Copy(outCategory, destination2, 0, outCategoriesLength);
        this._consoleMenuEntries[index2++] = new ConsoleVarMenu.ConsoleVarEntry(ConsoleVarMenu.MarshalledByteArrayToString(destination1), ConsoleVarMenu.MarshalledByteArrayToString(destination2), outMinValue, outMaxValue, outIsToggleable != 0, outIsIntegerType != 0, outIsSignedType != 0, null);
      }
      for (int index3 = 0; index3 < ConsoleVarMenu._localDotNetVars.Count; ++index3)
      {
        ConsoleVarMenu.ConsoleVarEntry dotNetVar = ConsoleVarMenu._localDotNetVars[index3];
        this._consoleMenuEntries[index2++] = dotNetVar;
      }
      if (flag)
      {
        for (int index3 = 0; index3 < ConsoleVarMenu._hiddenDotNetVars.Count; ++index3)
        {
          ConsoleVarMenu.ConsoleVarEntry hiddenDotNetVar = ConsoleVarMenu._hiddenDotNetVars[index3];
          this._consoleMenuEntries[index2++] = hiddenDotNetVar;
        }
      }
      for (int index3 = 0; index3 < num2; ++index3)
      {
        int outNamesSize;
        IntPtr outName;
        int outCategoriesSize;
        IntPtr outCategory;
        int outSignaturesSize;
        IntPtr outSignature;
        ConsoleVarMenu.NativeCyvavioUtilConsoleGetFunction(index3, out outNamesSize, out outName, out outCategoriesSize, out outCategory, out outSignaturesSize, out outSignature);
        byte[] destination1 = new byte[outNamesSize];
        Marshal.Copy(outName, destination1, 0, outNamesSize);
        byte[] destination2 = new byte[outCategoriesSize];
        Marshal.Copy(outCategory, destination2, 0, outCategoriesSize);
        byte[] destination3 = new byte[outSignaturesSize];
        Marshal.Copy(outSignature, destination3, 0, outSignaturesSize);
        this._consoleMenuEntries[index2++] = new ConsoleVarMenu.ConsoleFuncEntry(ConsoleVarMenu.MarshalledByteArrayToString(destination1), ConsoleVarMenu.MarshalledByteArrayToString(destination2), ConsoleVarMenu.MarshalledByteArrayToString(destination3));
      }
      // Sorting groups entries by category, so the category count below and the header drawing in
      // DrawConsoleVarWindow only need to compare each entry with the previous one.
      Array.Sort<ConsoleVarMenu.IConsoleVarMenuEntry>(this._consoleMenuEntries);
      this._numCategories = 0;
      string str = null;
      for (int index3 = 0; index3 < this._consoleMenuEntries.Length; ++index3)
      {
        ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index3];
        if (str == null || str != consoleMenuEntry._categoryName)
        {
          str = consoleMenuEntry._categoryName;
          ++this._numCategories;
        }
      }
    }
    for (int index2 = 0; index2 < this._consoleMenuEntries.Length; ++index2)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index2];
      consoleMenuEntry.RefreshValues();
    }
    DAS.Info("ConsoleVarMenu.UpdateConsoleVarData", " _consoleMenuEntries.Length =  " + this._consoleMenuEntries.Length.ToString() + " (" + num1.ToString() + "C/CPP vars, " + num3.ToString() + " .Net vars " + num2.ToString() + " funcs in " + this._numCategories.ToString() + " categories)");
  }

  private void Start()
  {
    Button componentInParent = this.GetComponentInParent<Button>();
    if (componentInParent == null)
    {
      DAS.Error("ConsoleVarMenu.BadParent", "This script can only be assigned to buttons");
    }
    else
    {
      Transform parent = componentInParent.gameObject.transform.parent;
      // Expects a sibling named BlockingPanel next to the button's parent; it is enabled while the
      // overlay is open.
      this._blockingImage = parent.FindChild("BlockingPanel").gameObject.GetComponent<OverdriveImage>();
      componentInParent.onClick.AddListener(() => this.OnClick());
    }
  }

  public void OnClick()
  {
    // The same button both opens and closes the overlay; the open and close methods are no-ops
    // when already in the requested state.
    if (this._isOpen)
      this.CloseMenu();
    else
      this.OpenMenu();
  }

  private void OpenMenu()
  {
    if (this._isOpen)
      return;
    this.UpdateConsoleVarData();
    int num1 = 1;
    int num2 = 1;
    int num3 = 40;
    int num4 = Screen.width - 2 * num1;
    int num5 = Screen.height - 2 * num2 - num3;
    int num6 = (int) (num5 * 0.300000011920929);
    int num7 = (num4 - 2 * num1) / 2;
    int num8 = num5 - num6;
    int num9 = num7 + 2 * num1;
    this._consoleVarWindowRect = new Rect(num1, num2, num4, num8);
    this._outputWindowRect = new Rect(num1, num2 + num8, num7, num6);
    this._filterWindowRect = new Rect(num9, num2 + num8, num7, num6);
    this._isOpen = true;
    this._blockingImage.enabled = true;
  }

  private void CloseMenu()
  {
    if (!this._isOpen)
      return;
    this._isOpen = false;
    this._blockingImage.enabled = false;
  }

  private void SetupGUIStyles()
  {
    if (!this._areGuiStylesInitialized)
    {
      this._guiStyleBox = new GUIStyle(GUI.skin.box);
      this._guiStyleButton = new GUIStyle(GUI.skin.button);
      this._guiStyleHorizontalSlider = new GUIStyle(GUI.skin.horizontalSlider);
      this._guiStyleHorizontalSliderThumb = new GUIStyle(GUI.skin.horizontalSliderThumb);
      this._guiStyleLabel = new GUIStyle(GUI.skin.label);
      this._guiStyleTextArea = new GUIStyle(GUI.skin.textArea);
      this._guiStyleTextField = new GUIStyle(GUI.skin.textField);
      this._guiStyleWindow = new GUIStyle(GUI.skin.window);
      this._guiStyleTextField.normal.textColor = new Color(0.6f, 0.6f, 0.6f, 1f);
      this._guiStyleTextField.hover.textColor = new Color(0.8f, 0.8f, 0.8f, 1f);
      this._guiStyleTextField.focused.textColor = Color.white;
      this._guiStyleBox.alignment = TextAnchor.LowerLeft;
      this._guiStyleBox.wordWrap = false;
      this._guiStyleLabel.alignment = TextAnchor.MiddleLeft;
      this._guiStyleLabel.wordWrap = false;
      this._areGuiStylesInitialized = true;
    }
    this._guiStyleBox.fontSize = ConsoleVarMenu.k_ConsoleVarFontSize.Value;
    this._guiStyleButton.fontSize = ConsoleVarMenu.k_ConsoleVarFontSize.Value;
    this._guiStyleLabel.fontSize = ConsoleVarMenu.k_ConsoleVarFontSize.Value;
    this._guiStyleTextArea.fontSize = ConsoleVarMenu.k_ConsoleVarOutputFontSize.Value;
    this._guiStyleTextField.fontSize = ConsoleVarMenu.k_ConsoleVarFontSize.Value;
    this._guiStyleWindow.fontSize = ConsoleVarMenu.k_ConsoleVarWindowFontSize.Value;
  }

  public void OnGUI()
  {
    if (!this._isOpen)
      return;
    this.SetupGUIStyles();
    // The window IDs 0, 1 and 2 must stay distinct so IMGUI keeps each window's focus and drag
    // state apart.
    this._consoleVarWindowRect = GUI.Window(0, this._consoleVarWindowRect, new GUI.WindowFunction(this.DrawConsoleVarWindow), "Console Vars", this._guiStyleWindow);
    this._outputWindowRect = GUI.Window(1, this._outputWindowRect, new GUI.WindowFunction(this.DrawOutputWindow), "Output", this._guiStyleWindow);
    this._filterWindowRect = GUI.Window(2, this._filterWindowRect, new GUI.WindowFunction(this.DrawFilterWindow), "Filter", this._guiStyleWindow);
  }

  private string TrimOldOutput(string inString)
  {
    string[] strArray = inString.Split(Environment.NewLine.ToCharArray());
    int num1 = strArray.Length <= 8 ? 0 : strArray.Length - 8;
    if (num1 > 0)
    {
      string[] array = strArray.Skip<string>(num1).ToArray<string>();
      return string.Join(Environment.NewLine, array);
    }
    return inString;
  }

  private void DrawOutputWindow(int windowID)
  {
    int width = (int) this._outputWindowRect.width - 6;
    int num1 = Math.Max(width, 700);
    int width1 = num1 - 16;
    float height = this._outputWindowRect.height - 25f;
    int x = 3;
    Rect position = new Rect(x, 20f, width, height);
    this._scrollPositionOutputWindow = GUI.BeginScrollView(position, this._scrollPositionOutputWindow, new Rect(0.0f, 0.0f, width1, 2760f));
    bool flag1 = Event.current.type == EventType.MouseDown;
    EventType type = Event.current.type;
    // The event type is changed before the text area draws and restored after, so a mouse press
    // scrolls or focuses the pane rather than being taken by the text area for editing.
    if (flag1)
      Event.current.type = EventType.DragUpdated;
    this._outputWindowText = GUI.TextArea(new Rect(0.0f, 0.0f, width1, 2760f), this._outputWindowText, this._guiStyleTextArea);
    if (flag1 && Event.current.type == EventType.DragUpdated)
      Event.current.type = type;
    GUI.EndScrollView();
    // Any real input event, or a GUI change, focuses this window and routes touch drags in Update
    // to the output pane.
    bool flag2 = Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && Event.current.type != EventType.DragUpdated;
    if (!GUI.changed && !flag2)
      return;
    GUI.FocusWindow(windowID);
    this._isMainWindowFocused = false;
  }

  private void DrawFilterWindow(int windowID)
  {
    int width = (int) this._filterWindowRect.width - 6;
    int num = ConsoleVarMenu.k_ConsoleVarFontSize.Value + ConsoleVarMenu.k_ItemHeightOffset.Value;
    int x = 3;
    Rect position1 = new Rect(x, 20f, width, num);
    this._filterWindowText = GUI.TextField(position1, this._filterWindowText, this._guiStyleTextField);
    // The filter cache is keyed on the old filter text, so it is cleared whenever the text
    // changes.
    if (GUI.changed)
      this._shouldShowEntry.Clear();
    Rect position2 = new Rect(3f, 20f + num + 1f, width, num);
    if (GUI.Button(position2, "Clear", this._guiStyleButton))
    {
      this._filterWindowText = string.Empty;
      this._shouldShowEntry.Clear();
    }
    bool flag = Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && Event.current.type != EventType.DragUpdated;
    if (!GUI.changed && !flag)
      return;
    GUI.FocusWindow(windowID);
    this._isMainWindowFocused = false;
  }

  private static int CalculateClampedWidth(int screenWidth, int minWidth, float desiredRatio, ref float extraRatioWidthUsed)
  {
    int num1 = (int) (screenWidth * (double) desiredRatio);
    int num2 = num1 <= minWidth ? minWidth : num1;
    if (ConsoleVarMenu.k_ConsoleVarWidthsUsePercentOnly.Value > 0)
      return num1;
    if (ConsoleVarMenu.k_ConsoleVarWidthsUseMinWidthOnly.Value > 0)
      return minWidth;
    if (num2 > num1)
    {
      float num3 = (float) num2 / screenWidth;
      extraRatioWidthUsed += num3 - desiredRatio;
    }
    return num2;
  }

  private bool ShouldShowConsoleVar(string category, string name)
  {
    string lowerInvariant = this._filterWindowText.ToLower();
    if (lowerInvariant == string.Empty)
      return true;
    string str = "#%$&U";
    bool flag = false;
    if (this._shouldShowEntry.TryGetValue(category + str + name, out flag))
      return flag;
    bool local = category.ToLower().Contains(lowerInvariant) || name.ToLower().Contains(lowerInvariant);
    this._shouldShowEntry[category + str + name] = local;
    return local;
  }

  private void DrawConsoleVarWindow(int windowID)
  {
    int width = (int) this._consoleVarWindowRect.width - 6;
    int num1 = ConsoleVarMenu.k_ConsoleVarFontSize.Value + ConsoleVarMenu.k_ItemHeightOffset.Value;
    int num2 = num1 + ConsoleVarMenu.k_ExtraVarSpacing.Value;
    int num3 = num2;
    int num4 = num1 / 2 + ConsoleVarMenu.k_ExtraSliderOffsetY.Value;
    float extraRatioWidthUsed = 0.0f;
    int num5 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_CategoryIndentMin.Value, 0.01f * ConsoleVarMenu.k_CategoryIndentPercent.Value, ref extraRatioWidthUsed);
    int num6 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_VarNameIndentMin.Value, 0.01f * ConsoleVarMenu.k_VarNameIndentPercent.Value, ref extraRatioWidthUsed);
    int num7 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ItemSpacingXMin.Value, 0.01f * ConsoleVarMenu.k_ItemSpacingXPercent.Value, ref extraRatioWidthUsed);
    int num8 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleVarNameWidthMin.Value, 0.01f * ConsoleVarMenu.k_ConsoleVarNameWidthPercent.Value, ref extraRatioWidthUsed);
    // Three quarters of the overflow from the leading columns is taken from the slider and
    // function-text ratios; the remainder, plus any new overflow, is taken from the toggle and
    // call columns.
    float num9 = extraRatioWidthUsed * 0.75f;
    float desiredRatio1 = 0.01f * ConsoleVarMenu.k_ConsoleSliderWidthPercent.Value - num9;
    float desiredRatio2 = 0.01f * ConsoleVarMenu.k_ConsoleFuncTextWidthPercent.Value - num9;
    float extraRatioWidthUsed1 = extraRatioWidthUsed - num9;
    int num10 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleSliderWidthMin.Value, desiredRatio1, ref extraRatioWidthUsed1);
    int num11 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleFuncTextWidthMin.Value, desiredRatio2, ref extraRatioWidthUsed1);
    double num12 = ConsoleVarMenu.k_ConsoleFuncCallWidthPercent.Value * 0.00999999977648258 - (double) extraRatioWidthUsed1;
    float desiredRatio3 = 0.01f * ConsoleVarMenu.k_ConsoleToggleAndNumberWidthPercent.Value - extraRatioWidthUsed1;
    float desiredRatio4 = 0.01f * ConsoleVarMenu.k_ConsoleToggleAndNumberWidthPercent.Value - extraRatioWidthUsed1;
    int num13 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleToggleAndNumberWidthMin.Value, desiredRatio3, ref extraRatioWidthUsed1);
    int num14 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleToggleAndNumberWidthMin.Value, desiredRatio4, ref extraRatioWidthUsed1);
    int num15 = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleFuncCallWidthMin.Value, (float) num12, ref extraRatioWidthUsed1);
    int num16 = num6 + num8 + num7;
    int num17 = num16 + num10 + num7;
    int num18 = num17;
    int num19 = num16;
    int num20 = num19 + num11 + num7;
    int num21 = 0;
    int width1 = num6 >= ConsoleVarMenu.k_ResetButtonWidth.Value ? ConsoleVarMenu.k_ResetButtonWidth.Value : num6;
    float num22 = (num17 + num13) + 16f;
    int num23 = Math.Max(width, (int) num22) - 16;
    // The content height reserves one row per entry, one per category header and one for the Load,
    // Save and Reset row; filtered-out rows still count.
    int num24 = (this._consoleMenuEntries.Length + this._numCategories + 1) * num2;
    int x = 3;
    float num25 = this._consoleVarWindowRect.height - 25f;
    Rect position1 = new Rect(x, 20f, width, num25);
    this._scrollPosition = GUI.BeginScrollView(position1, this._scrollPosition, new Rect(0.0f, 0.0f, num23, num24));
    // Values are refreshed only for rows inside the visible band, and only on Repaint, to limit
    // native calls per frame.
    int num26 = (int) this._scrollPosition.y - num1;
    int num27 = (int) (this._scrollPosition.y + (double) position1.height);
    string str1 = null;
    int num28 = 0;
    for (int index = 0; index < this._consoleMenuEntries.Length; ++index)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index];
      if (this.ShouldShowConsoleVar(consoleMenuEntry._categoryName, consoleMenuEntry._name))
      {
        bool flag1 = false;
        if (str1 == null || str1 != consoleMenuEntry._categoryName)
        {
          str1 = consoleMenuEntry._categoryName;
          flag1 = true;
          num28 += num2;
        }
        bool flag2 = num28 > num26 && num28 < num27;
        if (flag2 && Event.current.type == EventType.Repaint)
          consoleMenuEntry.RefreshValues();
        if (flag1)
          GUI.Box(new Rect(num5, num28 - num2, num8, num1), consoleMenuEntry._categoryName, this._guiStyleBox);
        GUI.Label(new Rect(num6, num28, num8, num1), consoleMenuEntry._name, this._guiStyleLabel);
        if (consoleMenuEntry is ConsoleVarMenu.ConsoleVarEntry consoleVarEntry)
        {
          if (consoleVarEntry._isToggleable)
          {
            if (GUI.Button(new Rect(num18, num28, num13, num1), consoleVarEntry._valueString, this._guiStyleButton))
              consoleVarEntry.Toggle();
          }
          else
          {
            if (consoleVarEntry._useSlider)
            {
              float sliderValue = consoleVarEntry._sliderValue;
              Rect position2 = new Rect(num16, num28 + num4, num10, num3);
              consoleVarEntry._sliderValue = GUI.HorizontalSlider(position2, consoleVarEntry._sliderValue, consoleVarEntry._minSliderValue, consoleVarEntry._maxSliderValue, this._guiStyleHorizontalSlider, this._guiStyleHorizontalSliderThumb);
              if ((double) sliderValue != consoleVarEntry._sliderValue)
              {
                consoleVarEntry.UpdateFromSlider();
                // A slider change blocks touch-drag scrolling until all touches lift, so dragging
                // the thumb does not also scroll the list.
                this._isMouseDownAndModifying = true;
              }
            }
            string valueString = consoleVarEntry._valueString;
            Rect position3 = new Rect(num18, num28, num14, num1);
            consoleVarEntry._valueString = GUI.TextField(position3, consoleVarEntry._valueString, this._guiStyleTextField);
            // An emptied field is not sent, so clearing it to retype does not set the var.
            if (valueString != consoleVarEntry._valueString && consoleVarEntry._valueString != string.Empty)
              consoleVarEntry.UpdateFromTextField();
          }
          // The reset button is drawn only while the value differs from its default.
          if (!consoleVarEntry._isDefaultValue && GUI.Button(new Rect(num21, num28, width1, num1), !consoleVarEntry._isDefaultValue ? "*" : " ", this._guiStyleButton))
            consoleVarEntry.ResetToDefault();
        }
        else if (consoleMenuEntry is ConsoleVarMenu.ConsoleFuncEntry consoleFuncEntry)
        {
          if (consoleFuncEntry.TakesArgs())
            consoleFuncEntry._inputText = GUI.TextField(new Rect(num19, num28, num11, num1), consoleFuncEntry._inputText, this._guiStyleTextField);
          if (GUI.Button(new Rect(num20, num28, num15, num1), "Call", this._guiStyleButton))
          {
            this._outputWindowText = this.TrimOldOutput(this._outputWindowText) + "> " + consoleFuncEntry._name + " (" + consoleFuncEntry._inputText + "):\n" + consoleFuncEntry.CallFunction() + "\n";
            // A function may change vars, so all values are reloaded after each call.
            this.RefreshAllVars();
            int length = this._outputWindowText.Split(Environment.NewLine.ToCharArray()).Length;
            // Scrolls the output so that about NumLinesToFocus lines remain visible at the bottom.
            if (length > ConsoleVarMenu.k_OutputNumLinesToFocus.Value)
              this._scrollPositionOutputWindow.y = (length - ConsoleVarMenu.k_OutputNumLinesToFocus.Value) * (float) this._guiStyleTextArea.lineHeight;
            else
              this._scrollPositionOutputWindow.y = 0.0f;
          }
        }
        num28 += num2;
      }
    }
    int width2 = 200;
    int width3 = 200;
    int width4 = 200;
    int x1 = 10;
    int x2 = x1 + 10 + width2;
    int x3 = x2 + 10 + width3;
    Rect position4 = new Rect(x1, num28, width2, num1);
    if (GUI.Button(position4, "Load All", this._guiStyleButton))
    {
      ConsoleVarMenu.NativeCyvavioUtilConsoleLoadVars();
      this.RefreshAllVars();
    }
    Rect position5 = new Rect(x2, num28, width3, num1);
    if (GUI.Button(position5, "Save All", this._guiStyleButton))
      ConsoleVarMenu.NativeCyvavioUtilConsoleSaveVars();
    Rect position6 = new Rect(x3, num28, width4, num1);
    if (GUI.Button(position6, "Reset All", this._guiStyleButton))
      this.ResetAllVarsToDefault();
    GUI.EndScrollView();
    // Any real input event focuses this window and routes touch drags in Update to the var list.
    bool flag = Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && Event.current.type != EventType.DragUpdated;
    if (!GUI.changed && !flag)
      return;
    GUI.FocusWindow(windowID);
    this._isMainWindowFocused = true;
  }

  private void RefreshAllVars()
  {
    for (int index = 0; index < this._consoleMenuEntries.Length; ++index)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index];
      if (consoleMenuEntry is ConsoleVarMenu.ConsoleVarEntry consoleVarEntry)
        consoleVarEntry.RefreshValues();
    }
  }

  private void ResetAllVarsToDefault()
  {
    for (int index = 0; index < this._consoleMenuEntries.Length; ++index)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index];
      if (consoleMenuEntry is ConsoleVarMenu.ConsoleVarEntry consoleVarEntry)
        consoleVarEntry.ResetToDefault();
    }
  }

  private void Update()
  {
    if (!this._isOpen || Input.touchCount == 0)
      this._isMouseDownAndModifying = false;
    else if (!this._isMouseDownAndModifying)
    {
      Touch touch = Input.touches[0];
      if (touch.phase == TouchPhase.Began)
      {
        this._touchDragInitialPos = touch.position;
        this._touchDragIsOnMainWindow = this._isMainWindowFocused;
        this._touchDragInitialScrollPos = !this._touchDragIsOnMainWindow ? this._scrollPositionOutputWindow : this._scrollPosition;
      }
      else
      {
        if (touch.phase != TouchPhase.Moved)
          return;
        float num = touch.position.y - this._touchDragInitialPos.y;
        float top = this._touchDragInitialScrollPos.y + num;
        if (this._touchDragIsOnMainWindow)
          this._scrollPosition.y = top;
        else
          this._scrollPositionOutputWindow.y = top;
      }
    }
  }

  public class IConsoleVarMenuEntry : IComparable
  {
    public string _name;
    public string _categoryName;

    public IConsoleVarMenuEntry(string inName, string categoryName)
    {
      this._name = inName;
      this._categoryName = categoryName;
    }

    public virtual void RefreshValues()
    {
    }

    public int CompareTo(object obj)
    {
      if (obj != null)
      {
        ConsoleVarMenu.IConsoleVarMenuEntry consoleVarMenuEntry = obj as ConsoleVarMenu.IConsoleVarMenuEntry;
        if (consoleVarMenuEntry != null)
        {
          int num = this._categoryName.CompareTo(consoleVarMenuEntry._categoryName);
          if (num == 0)
            return this._name.CompareTo(consoleVarMenuEntry._name);
          return num;
        }
      }
      return 1;
    }
  }

  public class CVarInt
  {
    private int _value;
    private int _defaultValue;

    public CVarInt(int value)
    {
      this._value = value;
      this._defaultValue = value;
    }

    public int Value
    {
      get
      {
        return this._value;
      }
      set
      {
        this._value = value;
      }
    }

    public void ResetToDefault()
    {
      this._value = this._defaultValue;
    }

    public bool IsDefaultValue()
    {
      return this._value == this._defaultValue;
    }
  }

  public class ConsoleVarEntry : ConsoleVarMenu.IConsoleVarMenuEntry
  {
    public string _valueString;
    public double _minValue;
    public double _maxValue;
    public double _valueAsDouble;
    public long _valueAsInt64;
    public ulong _valueAsUInt64;
    public float _minSliderValue;
    public float _maxSliderValue;
    public float _sliderValue;
    public bool _isToggleable;
    public bool _isIntegerType;
    public bool _isSignedType;
    public bool _useSlider;
    public bool _isDefaultValue;
    public ConsoleVarMenu.CVarInt _localCVar;

    public ConsoleVarEntry(string inName, string categoryName, double minValue, double maxValue, bool isToggleable, bool isIntegerType, bool isSignedType, ConsoleVarMenu.CVarInt localCVar = null)
      : base(inName, categoryName)
    {
      this._minValue = minValue;
      this._maxValue = maxValue;
      this._isToggleable = isToggleable;
      this._isIntegerType = isIntegerType;
      this._isSignedType = isSignedType;
      // A slider is used only when both bounds fit in a float and the span is under 1e8; otherwise
      // the slider range stays 0 to 0 and only the text field edits the value.
      this._useSlider = minValue >= -3.40282346638529E+38 && maxValue <= 3.40282346638529E+38 && maxValue - minValue < 1.0E+08;
      if (this._useSlider)
      {
        this._minSliderValue = (float) this._minValue;
        this._maxSliderValue = (float) this._maxValue;
      }
      else
      {
        this._minSliderValue = 0.0f;
        this._maxSliderValue = 0.0f;
      }
      this._sliderValue = 0.0f;
      this._localCVar = localCVar;
      // Local vars answer the default check themselves; native vars ask the engine by name.
      this._isDefaultValue = this._localCVar == null ? (int) ConsoleVarMenu.NativeCyvavioUtilConsoleIsDefaultValue(this._name) != 0 : this._localCVar.IsDefaultValue();
    }

    public override void RefreshValues()
    {
      this._valueString = this._localCVar == null ? ConsoleVarMenu.ConsoleGetVarValueString(this._name) : this._localCVar.Value.ToString();
      if (this._isIntegerType)
      {
        if (this._isSignedType)
        {
          this._valueAsInt64 = this._localCVar == null ? ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsInt64(this._name) : this._localCVar.Value;
          this._valueAsUInt64 = (ulong) this._valueAsInt64;
          this._valueAsDouble = this._valueAsInt64;
        }
        else
        {
          this._valueAsUInt64 = this._localCVar == null ? ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsUInt64(this._name) : (ulong) this._localCVar.Value;
          this._valueAsInt64 = (long) this._valueAsUInt64;
          this._valueAsDouble = this._valueAsUInt64;
        }
      }
      else
      {
        this._valueAsDouble = this._localCVar == null ? ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsDouble(this._name) : this._localCVar.Value;
        this._valueAsInt64 = (long) this._valueAsDouble;
        this._valueAsUInt64 = (ulong) this._valueAsDouble;
      }
      this._sliderValue = (float) this._valueAsDouble;
      this._isDefaultValue = this._localCVar == null ? (int) ConsoleVarMenu.NativeCyvavioUtilConsoleIsDefaultValue(this._name) != 0 : this._localCVar.IsDefaultValue();
    }

    public void Toggle()
    {
      if (this._localCVar != null)
        this._localCVar.Value = this._localCVar.Value != 0 ? 0 : 1;
      else
        ConsoleVarMenu.NativeCyvavioUtilConsoleToggleValue(this._name);
      this.RefreshValues();
    }

    public void ResetToDefault()
    {
      if (this._localCVar != null)
        this._localCVar.ResetToDefault();
      else
        ConsoleVarMenu.NativeCyvavioUtilConsoleResetValueToDefault(this._name);
      this.RefreshValues();
    }

    public void UpdateFromSlider()
    {
      if (this._localCVar != null)
        this._localCVar.Value = (int) Convert.ToDouble(this._sliderValue.ToString());
      else
        ConsoleVarMenu.NativeCyvavioUtilConsoleSetValueWithString(this._name, this._sliderValue.ToString());
      this.RefreshValues();
    }

    public void UpdateFromTextField()
    {
      bool flag = true;
      if (this._localCVar != null)
      {
        try
        {
          this._localCVar.Value = (int) Convert.ToDouble(this._valueString);
        }
        catch (FormatException ex)
        {
          DAS.Debug("ConsoleVarMenu.UpdateFromTextField", "invalid characters: " + ex.ToString());
          flag = false;
        }
      }
      else
        ConsoleVarMenu.NativeCyvavioUtilConsoleSetValueWithString(this._name, this._valueString);
      if (!flag)
        return;
      this.RefreshValues();
    }
  }

  public class ConsoleFuncEntry : ConsoleVarMenu.IConsoleVarMenuEntry
  {
    public string _signatureString;
    public string _inputText;

    public ConsoleFuncEntry(string inName, string categoryName, string inSignature)
      : base(inName, categoryName)
    {
      this._signatureString = inSignature;
      this._inputText = string.Empty;
    }

    public bool TakesArgs()
    {
      return this._signatureString.Length > 0;
    }

    public string CallFunction()
    {
      // Function output is capped by the 8192-character buffer whose size is passed to the native
      // call.
      uint capacity = 8192;
      StringBuilder varNewStringBuilder = StringUtils.GetNewStringBuilder((int) capacity);
      ConsoleVarMenu.NativeCyvavioUtilConsoleCallFunction(this._name, this._inputText, capacity, varNewStringBuilder);
      return varNewStringBuilder.ToString();
    }
  }
}
