/*
 * Builds a debug overlay that lists console variables and functions from a native library, plus
 * integer vars defined in this class, and lets the user view, edit, toggle, reset, load, save and
 * call them. UpdateConsoleVarData gathers native vars, local CVarInt vars (and hidden ones when
 * ShowHiddenOptions is nonzero) and native functions into one entry array sorted by category and
 * name. OnGUI draws three IMGUI windows from that array only while the overlay is open, and the
 * overlay opens only through the parent button's click, which rebuilds the entries first. Each
 * entry caches its value; every edit writes to the native side or to the CVarInt and then rereads
 * it. Update turns single-touch drags into scrolling of whichever window last took input.
 */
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
  /// <summary>
  /// Static field initializers run in textual order, so both lists must stay declared above the k_
  /// CVarInt fields whose initializers call CreateCVarInt and add to them. Entries here are always
  /// listed.
  /// </summary>
  private static List<ConsoleVarEntry> _localDotNetVars = new List<ConsoleVarEntry>();
  /// <summary>
  /// Joined to the menu only when ShowHiddenOptions is nonzero at the time UpdateConsoleVarData
  /// runs.
  /// </summary>
  private static List<ConsoleVarEntry> _hiddenDotNetVars = new List<ConsoleVarEntry>();
  private bool _isOpen;
  /// <summary>
  /// Set when a slider moves. While set, Update ignores touches, and it clears once no touch
  /// remains or the menu is closed.
  /// </summary>
  private bool _isMouseDownAndModifying;
  /// <summary>
  /// Enabled while the overlay is open and disabled on close; found in Start.
  /// </summary>
  private OverdriveImage _blockingImage;
  /// <summary>
  /// Null until the first OpenMenu. Drawing reads it only while _isOpen is true, and OpenMenu fills
  /// it before setting that flag.
  /// </summary>
  private ConsoleVarMenu.IConsoleVarMenuEntry[] _consoleMenuEntries;
  /// <summary>
  /// Written both by GUI.BeginScrollView and by the touch-drag code in Update.
  /// </summary>
  private Vector2 _scrollPosition = Vector2.zero;
  private Vector2 _scrollPositionOutputWindow = Vector2.zero;
  /// <summary>
  /// Set in OpenMenu and replaced each frame with the rect returned by GUI.Window, so a dragged
  /// window keeps its place until the menu is opened again.
  /// </summary>
  private Rect _consoleVarWindowRect;
  private Rect _outputWindowRect;
  private Rect _filterWindowRect;
  /// <summary>
  /// Grows with each function call and is cut back by TrimOldOutput before every append.
  /// </summary>
  private string _outputWindowText = string.Empty;
  private string _filterWindowText = string.Empty;
  /// <summary>
  /// Records which window last got input. Update reads it when a touch begins to choose which
  /// scroll position the drag moves.
  /// </summary>
  private bool _isMainWindowFocused = true;
  /// <summary>
  /// Each category adds one header row to the var window's scroll content height.
  /// </summary>
  private int _numCategories;
  /// <summary>
  /// Caches filter results per category and name. It is valid only for the current filter text and
  /// is emptied whenever that text changes.
  /// </summary>
  private Dictionary<string, bool> _shouldShowEntry = new Dictionary<string, bool>();
  /// <summary>
  /// Vertical offset of each scroll area or field below the window title bar.
  /// </summary>
  private const int k_ScrollAreaHeader = 20;
  private const int k_ScrollAreaFooter = 5;
  /// <summary>
  /// Subtracted from a window's height to get its scroll view height.
  /// </summary>
  private const int k_ScrollAreaBorder = 25;
  private const int k_ScrollBarWidth = 16;
  /// <summary>
  /// Horizontal inset applied on both sides inside each window.
  /// </summary>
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
  /// <summary>
  /// The range 0 to 1 makes this a toggle button. It is not hidden, so it is always listed, and
  /// flipping it changes the entry total, which forces a rebuild the next time the menu opens.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_ShowHiddenConsoleOptions = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu", "ShowHiddenOptions", 0, 1, false);
  /// <summary>
  /// After a function call, the output pane scrolls so that about this many lines sit at the bottom
  /// of the view.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_OutputNumLinesToFocus = ConsoleVarMenu.CreateCVarInt(5, "Console.Output", "NumLinesToFocus", 0, 20, false);
  /// <summary>
  /// Row layout: itemHeight is FontSize + ItemHeightOffset, and rowHeight adds ExtraVarSpacing.
  /// With the defaults that gives 25 + 10 = 35 and 35 + 2 = 37.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_ExtraVarSpacing = ConsoleVarMenu.CreateCVarInt(2, "Console.Menu", "ExtraVarSpacing", 0, 100, true);
  private static ConsoleVarMenu.CVarInt k_ItemHeightOffset = ConsoleVarMenu.CreateCVarInt(10, "Console.Menu", "ItemHeightOffset", -30, 50, true);
  /// <summary>
  /// Added to half the item height to place the slider. With the defaults, 35 / 2 + -5 = 12 pixels
  /// below the row top.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_ExtraSliderOffsetY = ConsoleVarMenu.CreateCVarInt(-5, "Console.Menu", "SliderOffsetY", -50, 50, true);
  /// <summary>
  /// Limited to varNameX when drawn, so the reset button stays inside the gap left of the var
  /// names.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_ResetButtonWidth = ConsoleVarMenu.CreateCVarInt(20, "Console.Menu", "ResetButtonWidth", 0, 100, false);
  /// <summary>
  /// Each Min/Percent pair feeds CalculateClampedWidth: the percent of the window's inner width,
  /// raised to the Min unless a UsePercentOnly or UseMinWidthOnly mode is on.
  /// </summary>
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
  /// <summary>
  /// The three font sizes are copied into the GUI styles on every OnGUI, so editing them in the
  /// menu takes effect on the next frame.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_ConsoleVarWindowFontSize = ConsoleVarMenu.CreateCVarInt(18, "Console.Menu", "FontSizeWindow", 5, 50, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarFontSize = ConsoleVarMenu.CreateCVarInt(25, "Console.Menu", "FontSize", 5, 50, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarOutputFontSize = ConsoleVarMenu.CreateCVarInt(20, "Console.Menu", "FontSizeOutput", 5, 50, true);
  /// <summary>
  /// Checked before UseMinWidthOnly in CalculateClampedWidth, so it wins when both are set to 1.
  /// </summary>
  private static ConsoleVarMenu.CVarInt k_ConsoleVarWidthsUsePercentOnly = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu_Widths", "UsePercentOnly", 0, 1, true);
  private static ConsoleVarMenu.CVarInt k_ConsoleVarWidthsUseMinWidthOnly = ConsoleVarMenu.CreateCVarInt(0, "Console.Menu_Widths", "UseMinWidthOnly", 0, 1, true);
  private const bool k_HideConsoleMenuOptions = true;
  /// <summary>
  /// Touch-drag start state: the scroll position and touch position captured at TouchPhase.Began,
  /// plus the window that drag applies to.
  /// </summary>
  private Vector2 _touchDragInitialScrollPos = Vector2.zero;
  private bool _touchDragIsOnMainWindow;
  private Vector2 _touchDragInitialPos = Vector2.zero;

  /// <summary>
  /// Bindings into the native console library. Vars and functions are enumerated by index for
  /// listing, then read, written, toggled and reset by name.
  /// </summary>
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

  /// <summary>
  /// Name and category come back as native pointers with byte lengths; the caller copies the bytes
  /// into managed memory before using them.
  /// </summary>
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

  /// <summary>
  /// Writes the value text into outBuffer, whose capacity is passed as outBufferLen.
  /// </summary>
  [DllImport("DriveEngine")]
  private static extern uint NativeCyvavioUtilConsoleGetVarValueString(string varName, StringBuilder outBuffer, uint outBufferLen);

  [DllImport("DriveEngine")]
  private static extern double NativeCyvavioUtilConsoleGetVarValueAsDouble(string varName);

  [DllImport("DriveEngine")]
  private static extern long NativeCyvavioUtilConsoleGetVarValueAsInt64(string varName);

  [DllImport("DriveEngine")]
  private static extern ulong NativeCyvavioUtilConsoleGetVarValueAsUInt64(string varName);

  /// <summary>
  /// Runs a function by name with its argument text and writes its output into outBuffer, up to
  /// outBufferLen characters.
  /// </summary>
  [DllImport("DriveEngine")]
  [return: MarshalAs(UnmanagedType.U4)]
  private static extern uint NativeCyvavioUtilConsoleCallFunction(string funcName, string funcArgs, [MarshalAs(UnmanagedType.U4)] uint outBufferLen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder outBuffer);

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleLoadVars();

  [DllImport("DriveEngine")]
  private static extern void NativeCyvavioUtilConsoleSaveVars();

  /// <summary>
  /// Calls a native function with a zero length and a null buffer, so no output is returned to
  /// managed code.
  /// </summary>
  public static void CallConsoleFunction(string functionName, string inputText)
  {
    ConsoleVarMenu.NativeCyvavioUtilConsoleCallFunction(functionName, inputText, 0U, null);
  }

  /// <summary>
  /// Passes the text unchanged; parsing and range handling happen on the native side.
  /// </summary>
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

  /// <summary>
  /// Reads the value as an unsigned 64-bit number; any nonzero value gives true.
  /// </summary>
  public static bool GetVarAsBool(string varName)
  {
    return (long) ConsoleVarMenu.GetVarAsUInt64(varName) != 0L;
  }

  /// <summary>
  /// Used by ConsoleVarEntry.RefreshValues for native vars only; local vars format their int
  /// directly.
  /// </summary>
  private static string ConsoleGetVarValueString(string varName)
  {
    // Values longer than the 256-character buffer are limited by the native side through the
    // length passed in.
    uint capacity = 256;
    StringBuilder varNewStringBuilder = StringUtils.GetNewStringBuilder((int) capacity);
    ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueString(varName, varNewStringBuilder, capacity);
    return varNewStringBuilder.ToString();
  }

  /// <summary>
  /// Wraps the default in a CVarInt and registers an entry that points at that same object, so menu
  /// edits change the value held by the static field that receives the result. Min and max only
  /// shape the menu: FontSize with 5 to 50 gets a slider and text field, and ShowHiddenOptions with
  /// 0 to 1 gets a toggle. CVarInt itself does not clamp.
  /// </summary>
  private static ConsoleVarMenu.CVarInt CreateCVarInt(int defaultVal, string categoryName, string inName, int minValue, int maxValue, bool isHiddenVar = false)
  {
    ConsoleVarMenu.CVarInt cvarInt = new ConsoleVarMenu.CVarInt(defaultVal);
    bool isIntegerType = true;
    bool isSignedType = true;
    // Every local var is treated as a signed integer; a var with range exactly 0 to 1 becomes a
    // toggle button instead of a slider and text field.
    bool isToggleable = isIntegerType && minValue == 0 && maxValue == 1;
    ConsoleVarMenu.ConsoleVarEntry consoleVarEntry = new ConsoleVarMenu.ConsoleVarEntry(inName, categoryName, minValue, maxValue, isToggleable, isIntegerType, isSignedType, cvarInt);
    // Hidden vars are listed only while ShowHiddenOptions is nonzero; all the layout tuning vars
    // are registered as hidden.
    if (isHiddenVar)
      ConsoleVarMenu._hiddenDotNetVars.Add(consoleVarEntry);
    else
      ConsoleVarMenu._localDotNetVars.Add(consoleVarEntry);
    return cvarInt;
  }

  /// <summary>
  /// Example: a name "abc" reported with length 4 (three characters plus the terminator) decodes to
  /// a four-character string and returns "abc". The last character is removed after UTF-8 decoding,
  /// not the last byte.
  /// </summary>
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

  /// <summary>
  /// Rebuilds only when the total entry count changes, then refreshes every entry's value. Example:
  /// 10 native vars and 4 functions, with 3 visible and 24 hidden local vars, give 17 entries, or
  /// 41 once ShowHiddenOptions is 1.
  /// </summary>
  public void UpdateConsoleVarData()
  {
    uint varCount = ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarCount();
    uint funcCount = ConsoleVarMenu.NativeCyvavioUtilConsoleGetFunctionCount();
    bool showHidden = ConsoleVarMenu.k_ShowHiddenConsoleOptions.Value != 0;
    // The hidden vars count toward the total only when shown, so flipping ShowHiddenOptions always
    // changes entryCount whenever any hidden vars exist.
    uint dotNetVarCount = (uint) ((ConsoleVarMenu._localDotNetVars.Count + (showHidden ? ConsoleVarMenu._hiddenDotNetVars.Count : 0)));
    uint entryCount = (uint) ((long) varCount + (long) funcCount + (long) dotNetVarCount);
    // A count-only check means a change in membership with the same total keeps the old entries.
    // Toggling ShowHiddenOptions changes the total, which forces a rebuild.
    if (this._consoleMenuEntries == null || entryCount != this._consoleMenuEntries.Length)
    {
      // The fill order is native vars, then local, then hidden, then functions. Each loop runs
      // exactly the counted number of times, so entryIndex ends at entryCount, and the sort below
      // sets the final order.
      this._consoleMenuEntries = new ConsoleVarMenu.IConsoleVarMenuEntry[(long) entryCount];
      int entryIndex = 0;
      for (int i = 0; i < varCount; ++i)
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
        ConsoleVarMenu.NativeCyvavioUtilConsoleGetVar(i, out outNamesLength, out outName, out outCategoriesLength, out outCategory, out outMinValue, out outMaxValue, out outIsToggleable, out outIsIntegerType, out outIsSignedType);
        // The bytes are copied right away, so no entry keeps a native pointer.
        byte[] nameBytes = new byte[outNamesLength];
        Marshal.Copy(outName, nameBytes, 0, outNamesLength);
        byte[] categoryBytes = new byte[outCategoriesLength];
        Marshal.Copy(outCategory, categoryBytes, 0, outCategoriesLength);
        // Native entries get no CVarInt, so all their reads and writes go through native calls by
        // name.
        this._consoleMenuEntries[entryIndex++] = new ConsoleVarMenu.ConsoleVarEntry(ConsoleVarMenu.MarshalledByteArrayToString(nameBytes), ConsoleVarMenu.MarshalledByteArrayToString(categoryBytes), outMinValue, outMaxValue, outIsToggleable != 0, outIsIntegerType != 0, outIsSignedType != 0, null);
      }
      for (int i = 0; i < ConsoleVarMenu._localDotNetVars.Count; ++i)
      {
        ConsoleVarMenu.ConsoleVarEntry dotNetVar = ConsoleVarMenu._localDotNetVars[i];
        this._consoleMenuEntries[entryIndex++] = dotNetVar;
      }
      if (showHidden)
      {
        for (int i = 0; i < ConsoleVarMenu._hiddenDotNetVars.Count; ++i)
        {
          ConsoleVarMenu.ConsoleVarEntry hiddenDotNetVar = ConsoleVarMenu._hiddenDotNetVars[i];
          this._consoleMenuEntries[entryIndex++] = hiddenDotNetVar;
        }
      }
      for (int i = 0; i < funcCount; ++i)
      {
        int outNamesSize;
        IntPtr outName;
        int outCategoriesSize;
        IntPtr outCategory;
        int outSignaturesSize;
        IntPtr outSignature;
        // A function with an empty signature decodes to an empty string, which makes TakesArgs
        // false and hides its argument field.
        ConsoleVarMenu.NativeCyvavioUtilConsoleGetFunction(i, out outNamesSize, out outName, out outCategoriesSize, out outCategory, out outSignaturesSize, out outSignature);
        byte[] nameBytes = new byte[outNamesSize];
        Marshal.Copy(outName, nameBytes, 0, outNamesSize);
        byte[] categoryBytes = new byte[outCategoriesSize];
        Marshal.Copy(outCategory, categoryBytes, 0, outCategoriesSize);
        byte[] signatureBytes = new byte[outSignaturesSize];
        Marshal.Copy(outSignature, signatureBytes, 0, outSignaturesSize);
        this._consoleMenuEntries[entryIndex++] = new ConsoleVarMenu.ConsoleFuncEntry(ConsoleVarMenu.MarshalledByteArrayToString(nameBytes), ConsoleVarMenu.MarshalledByteArrayToString(categoryBytes), ConsoleVarMenu.MarshalledByteArrayToString(signatureBytes));
      }
      // Sorting groups entries by category, so the category count below and the header drawing in
      // DrawConsoleVarWindow only need to compare each entry with the previous one.
      Array.Sort<ConsoleVarMenu.IConsoleVarMenuEntry>(this._consoleMenuEntries);
      this._numCategories = 0;
      string lastCategory = null;
      for (int i = 0; i < this._consoleMenuEntries.Length; ++i)
      {
        ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[i];
        // Because the entries are sorted, each change of category from one entry to the next marks
        // a new group. Example: categories A, A, B, C give 3.
        if (lastCategory == null || lastCategory != consoleMenuEntry._categoryName)
        {
          lastCategory = consoleMenuEntry._categoryName;
          ++this._numCategories;
        }
      }
    }
    // Runs whether or not the array was rebuilt, so every opening shows current values.
    for (int entryIndex = 0; entryIndex < this._consoleMenuEntries.Length; ++entryIndex)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[entryIndex];
      consoleMenuEntry.RefreshValues();
    }
    DAS.Info("ConsoleVarMenu.UpdateConsoleVarData", " _consoleMenuEntries.Length =  " + this._consoleMenuEntries.Length.ToString() + " (" + varCount.ToString() + "C/CPP vars, " + dotNetVarCount.ToString() + " .Net vars " + funcCount.ToString() + " funcs in " + this._numCategories.ToString() + " categories)");
  }

  private void Start()
  {
    // Also finds a Button on this object itself, since GetComponentInParent starts the search at
    // this object.
    Button componentInParent = this.GetComponentInParent<Button>();
    if (componentInParent == null)
    {
      // With no button, no listener is added and _blockingImage stays unset, so the menu can never
      // open.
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

  /// <summary>
  /// Lays out three windows: the var list across the top 70% and, below it, output on the left and
  /// filter on the right. Example at 1920x1080: usable size 1918x1038; the lower windows are 311
  /// high and 958 wide; the var window is 727 high; the output window sits at (1, 728) and the
  /// filter window at (960, 728).
  /// </summary>
  private void OpenMenu()
  {
    if (this._isOpen)
      return;
    // Rebuilding before the rects are set means the first OnGUI after opening already has entries
    // to draw.
    this.UpdateConsoleVarData();
    int borderX = 1;
    int borderY = 1;
    int bottomMargin = 40;
    int usableWidth = Screen.width - 2 * borderX;
    int usableHeight = Screen.height - 2 * borderY - bottomMargin;
    int lowerWindowHeight = (int) (usableHeight * 0.300000011920929);
    int lowerWindowWidth = (usableWidth - 2 * borderX) / 2;
    int varWindowHeight = usableHeight - lowerWindowHeight;
    int filterWindowX = lowerWindowWidth + 2 * borderX;
    // The rects are recomputed on each open, so windows dragged during an earlier session go back
    // to this layout.
    this._consoleVarWindowRect = new Rect(borderX, borderY, usableWidth, varWindowHeight);
    this._outputWindowRect = new Rect(borderX, borderY + varWindowHeight, lowerWindowWidth, lowerWindowHeight);
    this._filterWindowRect = new Rect(filterWindowX, borderY + varWindowHeight, lowerWindowWidth, lowerWindowHeight);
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

  /// <summary>
  /// GUI.skin is only available during OnGUI, so the styles are copied from it on the first draw
  /// rather than in Start. The one-time part sets colors, alignment and wrapping.
  /// </summary>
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
    // Font sizes are applied on every call, outside the one-time block, so changes to the FontSize
    // vars show up immediately.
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

  /// <summary>
  /// Splits on each character of Environment.NewLine and keeps only the last 8 pieces. Example: 11
  /// pieces drop the first 3, and the rest are joined again with Environment.NewLine. At 8 or fewer
  /// pieces the input is returned as is.
  /// </summary>
  private string TrimOldOutput(string inString)
  {
    string[] strArray = inString.Split(Environment.NewLine.ToCharArray());
    int linesToDrop = strArray.Length <= 8 ? 0 : strArray.Length - 8;
    if (linesToDrop > 0)
    {
      string[] array = strArray.Skip<string>(linesToDrop).ToArray<string>();
      return string.Join(Environment.NewLine, array);
    }
    return inString;
  }

  private void DrawOutputWindow(int windowID)
  {
    // The text area keeps a width of at least 700, less the scrollbar, so a narrow window scrolls
    // sideways instead of wrapping. Example: a 958-wide window gives 952 inner, so the content is
    // 952 and the text area 936.
    int width = (int) this._outputWindowRect.width - 2 * ConsoleVarMenu.k_InnerWindowBorderX;
    int contentWidth = Math.Max(width, 700);
    int textAreaWidth = contentWidth - ConsoleVarMenu.k_ScrollBarWidth;
    // The text area has a fixed content height of 2760, so the pane scrolls over that height
    // whatever the text length.
    float height = this._outputWindowRect.height - ConsoleVarMenu.k_ScrollAreaBorder;
    int x = ConsoleVarMenu.k_InnerWindowBorderX;
    Rect position = new Rect(x, ConsoleVarMenu.k_ScrollAreaHeader, width, height);
    this._scrollPositionOutputWindow = GUI.BeginScrollView(position, this._scrollPositionOutputWindow, new Rect(0.0f, 0.0f, textAreaWidth, 2760f));
    bool isMouseDown = Event.current.type == EventType.MouseDown;
    EventType savedType = Event.current.type;
    // The event type is changed before the text area draws and restored after, so a mouse press
    // scrolls or focuses the pane rather than being taken by the text area for editing.
    if (isMouseDown)
      Event.current.type = EventType.DragUpdated;
    // The text area is editable, so typed text also becomes part of _outputWindowText.
    this._outputWindowText = GUI.TextArea(new Rect(0.0f, 0.0f, textAreaWidth, 2760f), this._outputWindowText, this._guiStyleTextArea);
    if (isMouseDown && Event.current.type == EventType.DragUpdated)
      Event.current.type = savedType;
    GUI.EndScrollView();
    // Any real input event, or a GUI change, focuses this window and routes touch drags in Update
    // to the output pane.
    bool isInputEvent = Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && Event.current.type != EventType.DragUpdated;
    if (!GUI.changed && !isInputEvent)
      return;
    GUI.FocusWindow(windowID);
    this._isMainWindowFocused = false;
  }

  private void DrawFilterWindow(int windowID)
  {
    // The filter field and the Clear button are stacked one row apart. With the default row height
    // of 35, the field sits at y 20 and the button at y 56.
    int width = (int) this._filterWindowRect.width - 2 * ConsoleVarMenu.k_InnerWindowBorderX;
    int rowHeight = ConsoleVarMenu.k_ConsoleVarFontSize.Value + ConsoleVarMenu.k_ItemHeightOffset.Value;
    int x = ConsoleVarMenu.k_InnerWindowBorderX;
    Rect fieldRect = new Rect(x, ConsoleVarMenu.k_ScrollAreaHeader, width, rowHeight);
    // The filter is matched in lowercase in ShouldShowConsoleVar, so case does not matter.
    this._filterWindowText = GUI.TextField(fieldRect, this._filterWindowText, this._guiStyleTextField);
    // The filter cache is keyed on the old filter text, so it is cleared whenever the text
    // changes.
    if (GUI.changed)
      this._shouldShowEntry.Clear();
    Rect clearButtonRect = new Rect(ConsoleVarMenu.k_InnerWindowBorderX, (float) ConsoleVarMenu.k_ScrollAreaHeader + rowHeight + 1f, width, rowHeight);
    if (GUI.Button(clearButtonRect, "Clear", this._guiStyleButton))
    {
      this._filterWindowText = string.Empty;
      this._shouldShowEntry.Clear();
    }
    bool isInputEvent = Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && Event.current.type != EventType.DragUpdated;
    if (!GUI.changed && !isInputEvent)
      return;
    GUI.FocusWindow(windowID);
    this._isMainWindowFocused = false;
  }

  /// <summary>
  /// Returns the ratio width raised to minWidth. When the minimum wins, it adds the extra fraction
  /// to extraRatioWidthUsed so later columns can shrink. Example: width 1000, min 400, ratio 0.33
  /// gives 330, so 400 is returned and 0.07 is added. The two override modes return early and add
  /// nothing.
  /// </summary>
  private static int CalculateClampedWidth(int screenWidth, int minWidth, float desiredRatio, ref float extraRatioWidthUsed)
  {
    int ratioWidth = (int) (screenWidth * (double) desiredRatio);
    int clampedWidth = ratioWidth <= minWidth ? minWidth : ratioWidth;
    if (ConsoleVarMenu.k_ConsoleVarWidthsUsePercentOnly.Value > 0)
      return ratioWidth;
    if (ConsoleVarMenu.k_ConsoleVarWidthsUseMinWidthOnly.Value > 0)
      return minWidth;
    if (clampedWidth > ratioWidth)
    {
      float usedRatio = (float) clampedWidth / screenWidth;
      extraRatioWidthUsed += usedRatio - desiredRatio;
    }
    return clampedWidth;
  }

  private bool ShouldShowConsoleVar(string category, string name)
  {
    // An empty filter shows every entry and skips the cache.
    string filter = this._filterWindowText.ToLower();
    if (filter == string.Empty)
      return true;
    string keySeparator = "#%$&U";
    bool cached = false;
    if (this._shouldShowEntry.TryGetValue(category + keySeparator + name, out cached))
      return cached;
    // Uses a case-insensitive substring match on either the category or the name. Example: filter
    // "menu" shows every entry in Console.Menu and Console.Menu_Widths.
    bool matches = category.ToLower().Contains(filter) || name.ToLower().Contains(filter);
    this._shouldShowEntry[category + keySeparator + name] = matches;
    return matches;
  }

  /// <summary>
  /// Computes the column widths from the layout vars, then draws one row per filtered entry under
  /// its category header and ends with the Load, Save and Reset row. Finally it claims focus for
  /// touch scrolling.
  /// </summary>
  private void DrawConsoleVarWindow(int windowID)
  {
    int width = (int) this._consoleVarWindowRect.width - 2 * ConsoleVarMenu.k_InnerWindowBorderX;
    int itemHeight = ConsoleVarMenu.k_ConsoleVarFontSize.Value + ConsoleVarMenu.k_ItemHeightOffset.Value;
    int rowHeight = itemHeight + ConsoleVarMenu.k_ExtraVarSpacing.Value;
    int sliderHeight = rowHeight;
    int sliderOffsetY = itemHeight / 2 + ConsoleVarMenu.k_ExtraSliderOffsetY.Value;
    float extraRatioWidthUsed = 0.0f;
    // The four leading columns are computed first, and any minimum they force builds up in
    // extraRatioWidthUsed.
    int categoryX = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_CategoryIndentMin.Value, 0.01f * ConsoleVarMenu.k_CategoryIndentPercent.Value, ref extraRatioWidthUsed);
    int varNameX = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_VarNameIndentMin.Value, 0.01f * ConsoleVarMenu.k_VarNameIndentPercent.Value, ref extraRatioWidthUsed);
    int spacingX = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ItemSpacingXMin.Value, 0.01f * ConsoleVarMenu.k_ItemSpacingXPercent.Value, ref extraRatioWidthUsed);
    int varNameWidth = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleVarNameWidthMin.Value, 0.01f * ConsoleVarMenu.k_ConsoleVarNameWidthPercent.Value, ref extraRatioWidthUsed);
    // Three quarters of the overflow from the leading columns is taken from the slider and
    // function-text ratios; the remainder, plus any new overflow, is taken from the toggle and
    // call columns.
    float middleOverflow = extraRatioWidthUsed * 0.75f;
    float sliderRatio = 0.01f * ConsoleVarMenu.k_ConsoleSliderWidthPercent.Value - middleOverflow;
    float funcTextRatio = 0.01f * ConsoleVarMenu.k_ConsoleFuncTextWidthPercent.Value - middleOverflow;
    float remainingOverflow = extraRatioWidthUsed - middleOverflow;
    // Example with a 1000-wide window: the name column is raised from 330 to 400, adding 0.07.
    // 0.0525 comes off the slider ratio, giving 357, which is above its 320 minimum. The function
    // text falls to 417 and is raised to 420, so the remaining overflow becomes 0.0175 + 0.0025 =
    // 0.02.
    int sliderWidth = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleSliderWidthMin.Value, sliderRatio, ref remainingOverflow);
    int funcTextWidth = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleFuncTextWidthMin.Value, funcTextRatio, ref remainingOverflow);
    // The toggle, value-field and call ratios are all fixed from the overflow as it stands after
    // the function-text column, so overflow added by these last three columns changes none of
    // them.
    double funcCallRatio = ConsoleVarMenu.k_ConsoleFuncCallWidthPercent.Value * 0.00999999977648258 - (double) remainingOverflow;
    float toggleRatio = 0.01f * ConsoleVarMenu.k_ConsoleToggleAndNumberWidthPercent.Value - remainingOverflow;
    float valueFieldRatio = 0.01f * ConsoleVarMenu.k_ConsoleToggleAndNumberWidthPercent.Value - remainingOverflow;
    int toggleWidth = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleToggleAndNumberWidthMin.Value, toggleRatio, ref remainingOverflow);
    int valueFieldWidth = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleToggleAndNumberWidthMin.Value, valueFieldRatio, ref remainingOverflow);
    int funcCallWidth = ConsoleVarMenu.CalculateClampedWidth(width, ConsoleVarMenu.k_ConsoleFuncCallWidthMin.Value, (float) funcCallRatio, ref remainingOverflow);
    // The slider follows the name column. The toggle or value field follows the slider, and the
    // function text shares the slider's x, so function rows line up with var rows.
    int sliderX = varNameX + varNameWidth + spacingX;
    int valueColumnX = sliderX + sliderWidth + spacingX;
    int valueX = valueColumnX;
    int funcTextX = sliderX;
    int funcCallX = funcTextX + funcTextWidth + spacingX;
    int resetButtonX = 0;
    // The reset button sits at x 0, inside the indent before the names, and is never wider than
    // that indent. Example: varNameX 20 with ResetButtonWidth 30 gives 20.
    int resetButtonWidth = varNameX >= ConsoleVarMenu.k_ResetButtonWidth.Value ? ConsoleVarMenu.k_ResetButtonWidth.Value : varNameX;
    float neededWidth = (valueColumnX + toggleWidth) + (float) ConsoleVarMenu.k_ScrollBarWidth;
    // The content widens past the window when the columns need more room, which enables horizontal
    // scrolling.
    int contentWidth = Math.Max(width, (int) neededWidth) - ConsoleVarMenu.k_ScrollBarWidth;
    // The content height reserves one row per entry, one per category header and one for the Load,
    // Save and Reset row; filtered-out rows still count.
    int contentHeight = (this._consoleMenuEntries.Length + this._numCategories + 1) * rowHeight;
    int x = ConsoleVarMenu.k_InnerWindowBorderX;
    float viewHeight = this._consoleVarWindowRect.height - ConsoleVarMenu.k_ScrollAreaBorder;
    Rect viewRect = new Rect(x, ConsoleVarMenu.k_ScrollAreaHeader, width, viewHeight);
    this._scrollPosition = GUI.BeginScrollView(viewRect, this._scrollPosition, new Rect(0.0f, 0.0f, contentWidth, contentHeight));
    // Values are refreshed only for rows inside the visible band, and only on Repaint, to limit
    // native calls per frame.
    int visibleTop = (int) this._scrollPosition.y - itemHeight;
    int visibleBottom = (int) (this._scrollPosition.y + (double) viewRect.height);
    string lastCategory = null;
    // Category headers take their own row: rowY moves down one row before the first entry of a
    // category, and the header is drawn in the row just above.
    int rowY = 0;
    for (int index = 0; index < this._consoleMenuEntries.Length; ++index)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index];
      if (this.ShouldShowConsoleVar(consoleMenuEntry._categoryName, consoleMenuEntry._name))
      {
        bool isNewCategory = false;
        if (lastCategory == null || lastCategory != consoleMenuEntry._categoryName)
        {
          lastCategory = consoleMenuEntry._categoryName;
          isNewCategory = true;
          rowY += rowHeight;
        }
        // Only rows inside the visible band get fresh values on Repaint, while any other row keeps
        // its last cached values until it scrolls in or RefreshAllVars runs.
        bool isVisible = rowY > visibleTop && rowY < visibleBottom;
        if (isVisible && Event.current.type == EventType.Repaint)
          consoleMenuEntry.RefreshValues();
        if (isNewCategory)
          GUI.Box(new Rect(categoryX, rowY - rowHeight, varNameWidth, itemHeight), consoleMenuEntry._categoryName, this._guiStyleBox);
        GUI.Label(new Rect(varNameX, rowY, varNameWidth, itemHeight), consoleMenuEntry._name, this._guiStyleLabel);
        if (consoleMenuEntry is ConsoleVarMenu.ConsoleVarEntry consoleVarEntry)
        {
          if (consoleVarEntry._isToggleable)
          {
            // The toggle button's caption is the current value text, for example "0" or "1".
            if (GUI.Button(new Rect(valueX, rowY, toggleWidth, itemHeight), consoleVarEntry._valueString, this._guiStyleButton))
              consoleVarEntry.Toggle();
          }
          else
          {
            if (consoleVarEntry._useSlider)
            {
              // The old value is kept so that only a real slider movement writes back to the var.
              float sliderValue = consoleVarEntry._sliderValue;
              Rect sliderRect = new Rect(sliderX, rowY + sliderOffsetY, sliderWidth, sliderHeight);
              consoleVarEntry._sliderValue = GUI.HorizontalSlider(sliderRect, consoleVarEntry._sliderValue, consoleVarEntry._minSliderValue, consoleVarEntry._maxSliderValue, this._guiStyleHorizontalSlider, this._guiStyleHorizontalSliderThumb);
              if ((double) sliderValue != consoleVarEntry._sliderValue)
              {
                consoleVarEntry.UpdateFromSlider();
                // A slider change blocks touch-drag scrolling until all touches lift, so dragging
                // the thumb does not also scroll the list.
                this._isMouseDownAndModifying = true;
              }
            }
            string valueString = consoleVarEntry._valueString;
            Rect valueFieldRect = new Rect(valueX, rowY, valueFieldWidth, itemHeight);
            // For a local var, text that fails to parse stays in the field until the next Repaint
            // refresh of a visible row replaces it with the stored value.
            consoleVarEntry._valueString = GUI.TextField(valueFieldRect, consoleVarEntry._valueString, this._guiStyleTextField);
            // An emptied field is not sent, so clearing it to retype does not set the var.
            if (valueString != consoleVarEntry._valueString && consoleVarEntry._valueString != string.Empty)
              consoleVarEntry.UpdateFromTextField();
          }
          // The reset button is drawn only while the value differs from its default.
          if (!consoleVarEntry._isDefaultValue && GUI.Button(new Rect(resetButtonX, rowY, resetButtonWidth, itemHeight), !consoleVarEntry._isDefaultValue ? "*" : " ", this._guiStyleButton))
            consoleVarEntry.ResetToDefault();
        }
        else if (consoleMenuEntry is ConsoleVarMenu.ConsoleFuncEntry consoleFuncEntry)
        {
          // Without a signature the argument field is not drawn and _inputText stays empty when
          // the call is made.
          if (consoleFuncEntry.TakesArgs())
            consoleFuncEntry._inputText = GUI.TextField(new Rect(funcTextX, rowY, funcTextWidth, itemHeight), consoleFuncEntry._inputText, this._guiStyleTextField);
          if (GUI.Button(new Rect(funcCallX, rowY, funcCallWidth, itemHeight), "Call", this._guiStyleButton))
          {
            // Each call appends a header line of the form "> Name (args):" followed by the
            // function's output, after the older text has been cut to its last 8 pieces.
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
        rowY += rowHeight;
      }
    }
    // These buttons follow the last drawn row at fixed positions: x 10, 220 and 430, each 200
    // wide.
    int loadWidth = 200;
    int saveWidth = 200;
    int resetAllWidth = 200;
    int loadX = 10;
    int saveX = loadX + 10 + loadWidth;
    int resetAllX = saveX + 10 + saveWidth;
    Rect loadRect = new Rect(loadX, rowY, loadWidth, itemHeight);
    if (GUI.Button(loadRect, "Load All", this._guiStyleButton))
    {
      ConsoleVarMenu.NativeCyvavioUtilConsoleLoadVars();
      // Loading changes values on the native side, so every cached value is reread. Saving changes
      // nothing, so it needs no refresh.
      this.RefreshAllVars();
    }
    Rect saveRect = new Rect(saveX, rowY, saveWidth, itemHeight);
    if (GUI.Button(saveRect, "Save All", this._guiStyleButton))
      ConsoleVarMenu.NativeCyvavioUtilConsoleSaveVars();
    Rect resetAllRect = new Rect(resetAllX, rowY, resetAllWidth, itemHeight);
    if (GUI.Button(resetAllRect, "Reset All", this._guiStyleButton))
      this.ResetAllVarsToDefault();
    GUI.EndScrollView();
    // Any real input event focuses this window and routes touch drags in Update to the var list.
    bool isInputEvent = Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && Event.current.type != EventType.DragUpdated;
    if (!GUI.changed && !isInputEvent)
      return;
    GUI.FocusWindow(windowID);
    this._isMainWindowFocused = true;
  }

  /// <summary>
  /// Function entries hold no value, so only var entries are refreshed. All rows are refreshed, not
  /// just the visible ones.
  /// </summary>
  private void RefreshAllVars()
  {
    for (int index = 0; index < this._consoleMenuEntries.Length; ++index)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index];
      if (consoleMenuEntry is ConsoleVarMenu.ConsoleVarEntry consoleVarEntry)
        consoleVarEntry.RefreshValues();
    }
  }

  /// <summary>
  /// Resets each var entry one by one, local CVarInt ones included, and each reset rereads that
  /// entry's value.
  /// </summary>
  private void ResetAllVarsToDefault()
  {
    for (int index = 0; index < this._consoleMenuEntries.Length; ++index)
    {
      ConsoleVarMenu.IConsoleVarMenuEntry consoleMenuEntry = this._consoleMenuEntries[index];
      if (consoleMenuEntry is ConsoleVarMenu.ConsoleVarEntry consoleVarEntry)
        consoleVarEntry.ResetToDefault();
    }
  }

  /// <summary>
  /// Only the first touch drives scrolling. The drag offset is added to the scroll y captured when
  /// the touch began. Example: a touch starting at y 300 with scroll 100 that moves to y 350 sets
  /// scroll y to 150.
  /// </summary>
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
        // The target window is fixed at touch start, so a drag stays on one window even if focus
        // changes mid-drag.
        this._touchDragIsOnMainWindow = this._isMainWindowFocused;
        this._touchDragInitialScrollPos = !this._touchDragIsOnMainWindow ? this._scrollPositionOutputWindow : this._scrollPosition;
      }
      else
      {
        // Stationary, Ended and Canceled phases leave the scroll position unchanged.
        if (touch.phase != TouchPhase.Moved)
          return;
        float dragDeltaY = touch.position.y - this._touchDragInitialPos.y;
        float newScrollY = this._touchDragInitialScrollPos.y + dragDeltaY;
        if (this._touchDragIsOnMainWindow)
          this._scrollPosition.y = newScrollY;
        else
          this._scrollPositionOutputWindow.y = newScrollY;
      }
    }
  }

  /// <summary>
  /// Common base for var and function entries. Name and category drive sorting, filtering and
  /// category headers.
  /// </summary>
  public class IConsoleVarMenuEntry : IComparable
  {
    public string _name;
    public string _categoryName;

    public IConsoleVarMenuEntry(string inName, string categoryName)
    {
      this._name = inName;
      this._categoryName = categoryName;
    }

    /// <summary>
    /// Function entries keep this no-op, so refreshing every entry is harmless for them.
    /// </summary>
    public virtual void RefreshValues()
    {
    }

    /// <summary>
    /// Orders by category, then by name, using string.CompareTo, which is culture-sensitive. A null
    /// or non-entry argument returns 1, which places this entry after it.
    /// </summary>
    public int CompareTo(object obj)
    {
      if (obj != null)
      {
        ConsoleVarMenu.IConsoleVarMenuEntry consoleVarMenuEntry = obj as ConsoleVarMenu.IConsoleVarMenuEntry;
        if (consoleVarMenuEntry != null)
        {
          int categoryOrder = this._categoryName.CompareTo(consoleVarMenuEntry._categoryName);
          if (categoryOrder == 0)
            return this._name.CompareTo(consoleVarMenuEntry._name);
          return categoryOrder;
        }
      }
      return 1;
    }
  }

  /// <summary>
  /// Holds an int value and the default captured at construction. Value accepts any int; ranges
  /// exist only in the menu entry.
  /// </summary>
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

    /// <summary>
    /// Restores the construction value; IsDefaultValue compares against that same value.
    /// </summary>
    public void ResetToDefault()
    {
      this._value = this._defaultValue;
    }

    public bool IsDefaultValue()
    {
      return this._value == this._defaultValue;
    }
  }

  /// <summary>
  /// Cached view of one var. With _localCVar set it reads and writes that object; otherwise it goes
  /// to the native side by _name. Each write method ends by calling RefreshValues.
  /// </summary>
  public class ConsoleVarEntry : ConsoleVarMenu.IConsoleVarMenuEntry
  {
    /// <summary>
    /// The text shown in the value field or on the toggle button.
    /// </summary>
    public string _valueString;
    public double _minValue;
    public double _maxValue;
    /// <summary>
    /// The three numeric views of the value are kept in step by RefreshValues, each derived by
    /// casting from the one that matches the var's type.
    /// </summary>
    public double _valueAsDouble;
    public long _valueAsInt64;
    public ulong _valueAsUInt64;
    /// <summary>
    /// Both bounds stay 0 when _useSlider is false.
    /// </summary>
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
      // The value text comes from the source rather than from the numbers, so it shows the native
      // side's own formatting.
      this._valueString = this._localCVar == null ? ConsoleVarMenu.ConsoleGetVarValueString(this._name) : this._localCVar.Value.ToString();
      if (this._isIntegerType)
      {
        if (this._isSignedType)
        {
          // Local vars always take this signed integer path, since CreateCVarInt registers them as
          // signed integers.
          this._valueAsInt64 = this._localCVar == null ? ConsoleVarMenu.NativeCyvavioUtilConsoleGetVarValueAsInt64(this._name) : this._localCVar.Value;
          // The other views are plain casts. Example: a signed value of -1 gives
          // 18446744073709551615 as UInt64 and -1.0 as double.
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
      // The slider shows the double view cast to float, so a slider only shows the value, and is
      // only moved, within float precision.
      this._sliderValue = (float) this._valueAsDouble;
      this._isDefaultValue = this._localCVar == null ? (int) ConsoleVarMenu.NativeCyvavioUtilConsoleIsDefaultValue(this._name) != 0 : this._localCVar.IsDefaultValue();
    }

    /// <summary>
    /// For a local var, any nonzero value becomes 0 and 0 becomes 1. A native var is flipped by the
    /// native side by name.
    /// </summary>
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

    /// <summary>
    /// For a local var, the float slider value is formatted as text, parsed back and then truncated
    /// toward zero. Example: 17.8 stores 17, and the refresh then snaps the slider back to 17. A
    /// native var receives the float's text and parses it itself.
    /// </summary>
    public void UpdateFromSlider()
    {
      if (this._localCVar != null)
        this._localCVar.Value = (int) Convert.ToDouble(this._sliderValue.ToString());
      else
        ConsoleVarMenu.NativeCyvavioUtilConsoleSetValueWithString(this._name, this._sliderValue.ToString());
      this.RefreshValues();
    }

    /// <summary>
    /// For a local var the text is parsed as a double and truncated. Example: "3.9" stores 3. Text
    /// that does not parse is logged, and the refresh is skipped. A native var gets the raw text
    /// and is always refreshed.
    /// </summary>
    public void UpdateFromTextField()
    {
      bool parsed = true;
      if (this._localCVar != null)
      {
        try
        {
          this._localCVar.Value = (int) Convert.ToDouble(this._valueString);
        }
        catch (FormatException ex)
        {
          DAS.Debug("ConsoleVarMenu.UpdateFromTextField", "invalid characters: " + ex.ToString());
          parsed = false;
        }
      }
      else
        ConsoleVarMenu.NativeCyvavioUtilConsoleSetValueWithString(this._name, this._valueString);
      if (!parsed)
        return;
      this.RefreshValues();
    }
  }

  /// <summary>
  /// A native function entry: the signature text decides whether an argument field is shown, and
  /// _inputText holds the typed arguments passed on each call.
  /// </summary>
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

    /// <summary>
    /// Any non-empty signature counts as taking arguments; its contents are not parsed.
    /// </summary>
    public bool TakesArgs()
    {
      return this._signatureString.Length > 0;
    }

    /// <summary>
    /// Returns whatever the native function wrote into the buffer; the caller adds it to the output
    /// window.
    /// </summary>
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
