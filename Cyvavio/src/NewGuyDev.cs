/*
 * An in-game developer panel that lives across scene loads and uses reflection to pull
 * attribute-marked members out of objects passed to Register. Register sorts each object's members
 * into a map from attribute type to members, then adds a button for each DevButton method, runs
 * DevAutoFunction methods once in descending priority, and adds a label for each DevVariable.
 * Unregister clears every button and label and rebuilds them from the objects still registered.
 * Methods with parameters go through a shared dialog whose call button parses the text inputs.
 * Each frame, Update rewrites the watched labels. The panel body can also be swapped for
 * full-screen views built from prefabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewGuyDev : BaseBehaviour {
  [Header("Dev Fields")]
  [SerializeField] Button ToggleButton;
  [SerializeField] RectTransform Panel;
  [SerializeField]
  GameObject
    _DevButton,
    TestPanel,
    _TestButtonList,
    _VariableList,
    _DevLabel,
    _Body,
    _AlternateBody,
    _CarPoolPrefab,
    _PlaybackPrefab,
    _TestFixturePrefab,
    _DevSettingsPrefab;

  [SerializeField]
  Button
    _CarPoolButton,
    _PlaybackButton,
    _TestFixtureButton,
    _DevSettingsButton,
    _ViewButton;
  [SerializeField] Text _DevConsole;
  [SerializeField] ScrollRect _ConsoleScroll;

  [Header("Parameter Panel")]
  [SerializeField] Button _CallFunction;
  [SerializeField] GameObject _ParameterList;
  [SerializeField] GameObject _ParameterCellPrefab;
  [SerializeField] Text _ParameterTitle;
  [SerializeField] GameObject _ParameterDialog;
  // Image Debug Mode Toggle.
  [SerializeField] Toggle _ImageDebugModeToggle;

  // Streaming Assets Memory Usage text.
  [SerializeField] Text _MemoryUsageText;

  [SerializeField] Canvas _MyCanvas;

  /// <summary>
  /// True while the panel is expanded; Toggle reads it to pick a direction and then flips it.
  /// </summary>
  bool isShown = false;
  /// <summary>
  /// Z rotations in degrees for the toggle button: upRotation while collapsed, downRotation while
  /// expanded.
  /// </summary>
  const float upRotation = 90;
  const float downRotation = 270;
  /// <summary>
  /// Panel heights set through sizeDelta.y: devHeight for the context body, maxHeight for global
  /// views and devSmallHeight when collapsed.
  /// </summary>
  const float devHeight = 660;
  const float maxHeight = 1080;
  const float devSmallHeight = 20;
  /// <summary>
  /// Chooses the expanded height through _DevSize; LoadGlobal sets FullScreen and LoadView sets
  /// ContextSpecific.
  /// </summary>
  DevState _DevState = DevState.ContextSpecific;
  const int MAIN_SCENE = 1;

  //Current View Index
  const int INDEX_VIEW = 0;
  const int INDEX_CARPOOL = 1;
  const int INDEX_FIXTURE = 2;
  const int INDEX_PLAYBACK = 3;
  /// <summary>
  /// Holds one of the INDEX_ constants for the body now shown; starting at INDEX_VIEW makes
  /// LoadView a no-op until a global view has been opened.
  /// </summary>
  int _CurrentIndex = 0;

  //List of Dev Fixture Types
  List<Type> _Fixtures = new List<Type>();
  /// <summary>
  /// Filled in Start by GetDevFixtures, so it is empty before then.
  /// </summary>
  public List<Type> Fixtures { get { return _Fixtures; } }

  /// <summary>
  /// Set in OnLoad; until then Register ignores every call.
  /// </summary>
  bool _Loaded = false;

  /// <summary>
  /// Keeps registration order and guards against duplicates, while _AllRegisteredMemberDict holds
  /// the same objects for member lookups.
  /// </summary>
  List<object> _registerObjects = new List<object>();
  Dictionary<Type, List<DevMemberInfo> > _MemberDict = new Dictionary<Type, List<DevMemberInfo> >();
  /// <summary>
  /// Object to attribute type to members carrying that attribute; a member with two attributes
  /// shows up under both keys.
  /// </summary>
  Dictionary<object, Dictionary<Type, List<DevMemberInfo> > > _AllRegisteredMemberDict = new Dictionary<object, Dictionary<Type, List<DevMemberInfo> > >();
  /// <summary>
  /// Lazily built cache for GetDevVariablesUnwatched; once built it is not recomputed.
  /// </summary>
  List<DevMemberInfo> _VarsUnwatched;

  const BindingFlags _BindingFlagsAll = (BindingFlags.Instance |
    BindingFlags.Public |
    BindingFlags.NonPublic |
    BindingFlags.Static);

  /// <summary>
  /// Maps a CLR type Name to its C# keyword, for example Int32 to int. It supplies dialog labels
  /// and also decides which parameter types the call button can convert from text.
  /// </summary>
  static readonly Dictionary<string, string> _TypeMap = new Dictionary<string, string>() {
        { "Boolean", "bool" },
        { "Byte", "byte" },
        { "SByte", "sbyte" },
        { "Char", "char" },
        { "Decimal", "decimal" },
        { "Double", "double" },
        { "Single", "float" },
        { "Int32", "int" },
        { "UInt32", "uint" },
        { "Int64", "long" },
        { "UInt64", "ulong" },
        { "Int16", "short" },
        { "UInt16", "ushort" },
        { "String", "string" }
  };


  /// <summary>
  /// One label per (object, member): filled by AddDevVariable, cleared by ResetDevVariableComponent
  /// and read by Update.
  /// </summary>
  private Dictionary<(object, System.Reflection.MemberInfo), Text> _VariableUIDict = new Dictionary<(object, MemberInfo), Text>();
  
  //DevButtonAttribute.DevState
  float _DevSize {
    // FullScreen gives 1080; ContextSpecific and any other state give 660.
    get { 
      switch (_DevState) {
      case DevState.FullScreen:
        return maxHeight;
      case DevState.ContextSpecific:
      default:
        return devHeight;
      }
    }
  }

  public Button DevToggleButton {
    get { return ToggleButton; }
  }

  //BaseBehaviour will override Start so we use OnLoad instead
  protected override void OnLoad() {
    
    // Empties both lists before anything registers, so only generated entries remain.
    ResetDevButtonComponent();
    ResetDevVariableComponent();
    _Loaded = true;
    base.OnLoad();
  }

  //register an object to use in Dev Tools
  public void Register(object obj) {
    if (!_Loaded) {
      return;
    }
    // The menu outlives scene loads (Start), so a screen destroyed with an earlier scene, which no
    // transition left, leaves it before the next object joins.
    foreach (object gone in _registerObjects.FindAll(o => o is UnityEngine.Object && (UnityEngine.Object)o == null)) {
      Unregister(gone);
    }
    // Registering an object twice does nothing, so buttons are not repeated and auto functions do
    // not run again.
    if (!_registerObjects.Contains(obj)) {
      _registerObjects.Add(obj);
      // Must run first, because every getter below reads the map this fills.
      UpdateMemberDict(obj);

      foreach (DevMemberInfo info in GetDevButtonMethods(obj)) {
        AddDevButtonMethod(info.Info as MethodInfo, info.Attribute, obj);  
      }

      // Runs once per registration; an auto function with parameters opens the parameter dialog
      // just as a button press would.
      foreach (DevMemberInfo info in GetDevAutoFunctions(obj)) {
        CallDevAutoFunction(info.Info as MethodInfo, info.Attribute, obj);
      }

      foreach (DevMemberInfo info in GetDevVariables(obj)) {
        AddDevVariable(info.Info, info.Attribute, obj);
      }
    }
   
  }


  /// <summary>
  /// UI entries are not tracked per object, so all of them are cleared and rebuilt from the
  /// remaining objects. Auto functions are not run again here. Unregistering an unknown object only
  /// triggers the rebuild.
  /// </summary>
  public void Unregister(object obj) {
    _registerObjects.Remove(obj);
    RemoveMemberDict(obj);
    ResetDevButtonComponent();
    ResetDevVariableComponent();

    foreach (object regObj in GetRegisteredObjects()) {
      foreach (DevMemberInfo info in GetDevButtonMethods(regObj)) {
        AddDevButtonMethod(info.Info as MethodInfo, info.Attribute, regObj);  
      }

      foreach (DevMemberInfo info in GetDevVariables(regObj)) {
        AddDevVariable(info.Info, info.Attribute, regObj);
      }
    }
  }

  protected override void Start() {
    base.Start();
    // Keeps the panel alive across scene loads, so registered objects can outlive their scenes.
    DontDestroyOnLoad(this);

    // Starts collapsed, matching isShown being false.
    Panel.sizeDelta = new Vector2(Panel.sizeDelta.x, devSmallHeight);

    ToggleButton.onClick.AddListener(Toggle);
    _ImageDebugModeToggle.onValueChanged.AddListener((value) => {
      OverdriveImage.sShowDebugView = value;
      DAS.Debug(this.ToString() + "._ImageDebugModeToggle.onValueChanged", "Set CyvavioImage.sShowDebugView to : " + value);
    } );
    _CarPoolButton.onClick.AddListener(LoadCarPool);
    _TestFixtureButton.onClick.AddListener(LoadFixture);
    _ViewButton.onClick.AddListener(LoadView);
    _PlaybackButton.onClick.AddListener(LoadPlayBack);

    _Fixtures = GetDevFixtures();

    // The handler is attached before polling starts, so the reply to the first request, sent at
    // zero delay, already has a listener.
    ApplicationServices.AssetService.OnAppMemoryUsageUpdated += UpdateAppMemoryUI;
    // Invoked by method name every 5 seconds; renaming CheckAppMemoryUsage would stop the polling
    // without a compile error.
    InvokeRepeating("CheckAppMemoryUsage", 0f, 5f);

    //Set this world camera of the Canvas
    _MyCanvas.worldCamera = Camera.main;
  }

  private void CheckAppMemoryUsage() {
    ApplicationServices.AssetService.RequestAppMemoryUsage();
  }

  private void UpdateAppMemoryUI(uint memoryUsageMB) {
    _MemoryUsageText.text = "Memory Usage " + memoryUsageMB + " mb";
  }
  
  //Loading a view that is not a context specific DevView
  void LoadGlobal(int index, GameObject prefab) {
    if (_CurrentIndex == index) {
      return;
    }

    _DevState = DevState.FullScreen;

    _Body.SetActive(false);
    if (_AlternateBody.transform.childCount > 0) {
      Destroy(_AlternateBody.transform.GetChild(0).gameObject);
    }

    GameObject newView = Instantiate(prefab);
    newView.transform.SetParent(_AlternateBody.transform);
    newView.transform.localScale = Vector3.one;

    (newView.transform as RectTransform).offsetMin = Vector2.zero;
    (newView.transform as RectTransform).offsetMax = Vector2.one;

    IGlobalDevView view = newView.GetComponent<IGlobalDevView>();
    // The view gets a reference back to this panel.
    view.NewGuyDev = this;

    // 0.2-second tween to _DevSize, which is now maxHeight.
    ShortcutExtensions.DOSizeDelta(Panel, new Vector2(Panel.sizeDelta.x, _DevSize), 0.2f, false);
    _CurrentIndex = index;
  }

  void SetCurrentViewEnabled(bool enabled) {
    _AlternateBody.SetActive(enabled);
  }

  //Called by Button
  void Toggle() {
    if (isShown) {
      ShortcutExtensions.DOSizeDelta(Panel, new Vector2(Panel.sizeDelta.x, devSmallHeight), 0.2f, false);

      ToggleButton.gameObject.transform.rotation = Quaternion.Euler(0, 0, upRotation);
      SetCurrentViewEnabled(false);
    }
    else {
      ShortcutExtensions.DOSizeDelta(Panel, new Vector2(Panel.sizeDelta.x, _DevSize), 0.2f, false);
      ToggleButton.gameObject.transform.rotation = Quaternion.Euler(0, 0, downRotation);
      SetCurrentViewEnabled(true);
    }

    isShown = !isShown;
  }

  void ResetDevButtonComponent() {
    // Walks from the last child down, so the remaining indices stay valid.
    for (int i = _TestButtonList.transform.childCount - 1; i >= 0; --i) {
      Destroy(_TestButtonList.transform.GetChild(i).gameObject);
    }
  }

  void ResetDevVariableComponent() {
    _VariableUIDict.Clear();

    for (int i = _VariableList.transform.childCount - 1; i >= 0; --i) {
      Destroy(_VariableList.transform.GetChild(i).gameObject);
    }
  }

  //Add a button that calls a Dev method
  void AddDevButtonMethod(MethodInfo method, System.Attribute attribute, object obj) {
    GameObject ButtonObj = GameObject.Instantiate(_DevButton);
    ButtonObj.transform.SetParent(_TestButtonList.transform);
    ButtonObj.transform.localScale = Vector3.one;

    DevButtonAttribute devButton = attribute as DevButtonAttribute;
    ButtonObj.GetComponentInChildren<Text>().text = (devButton.UseLabel) ? devButton.Label : method.Name;
    ButtonObj.GetComponent<Button>().onClick.AddListener(() => {
      CallDevFunction(method, attribute, obj);
    });

  }

  void CallDevAutoFunction(MethodInfo method, System.Attribute attribute, object obj) {
    CallDevFunction(method, attribute, obj);
  }

  /// <summary>
  /// A parameterless method is invoked at once and logged, for example Ping returning 3 logs
  /// "Ping() =&gt; 3". Otherwise it fills the shared dialog, and the call button does the invoking
  /// later.
  /// </summary>
  void CallDevFunction(MethodInfo method, System.Attribute attribute, object obj) {

    ParameterInfo[] paramlist = method.GetParameters();

    if (paramlist.Length == 0) {
      object result = method.Invoke(obj, null);
      string line = method.Name + "() => ";
      line += (result != null) ? result.ToString() : "null";
      DevConsoleLine(line);
    }
    else {

      //pop the Parameter Dialog
      _ParameterDialog.SetActive(true);

      string funcName = method.Name + "(";
      List<DevParameterCell> args = new List<DevParameterCell>();

      //setup the parameter list
      for (int i = 0; i < paramlist.Length; ++i) {

        //use type map to convert type to C# Syntax
        string pTypeName = paramlist[i].ParameterType.Name;

        // Only value types or strings whose Name is in _TypeMap, plus arrays of those, appear in
        // the title. For Spawn(int count, string[] names) the title reads "Spawn(int count,
        // string[] names)".
        if ((paramlist[i].ParameterType.IsValueType || paramlist[i].ParameterType == typeof(string)) &&
            _TypeMap.ContainsKey(pTypeName)) {

          funcName += _TypeMap[pTypeName] + " " +
            paramlist[i].Name +
            ((i != paramlist.Length - 1) ? ", " : string.Empty);
        }
        else if (paramlist[i].ParameterType.IsArray &&
                  _TypeMap.ContainsKey(paramlist[i].ParameterType.GetElementType().Name)) {

          funcName += _TypeMap[paramlist[i].ParameterType.GetElementType().Name] +
            "[] " +
            paramlist[i].Name +
            ((i != paramlist.Length - 1) ? ", " : string.Empty);
        }

      }

      _ParameterTitle.text = funcName + ")";

      //delete previous param cells
      for (int i = _ParameterList.transform.childCount - 1; i >= 0; --i) {
        // Clears the cells left by the previous method shown in the dialog.
        Destroy(_ParameterList.transform.GetChild(i).gameObject);
      }


      //populate parameter cells with parameter info
      for (int i = 0; i < paramlist.Length; ++i) {
        GameObject paramObj = GameObject.Instantiate(_ParameterCellPrefab);
        paramObj.transform.SetParent(_ParameterList.transform);
        paramObj.transform.localScale = Vector3.one;

        DevParameterCell cell = paramObj.GetComponent<DevParameterCell>();

        //use type map to convert type to C# Syntax
        string pTypeName = paramlist[i].ParameterType.Name;
        // Every parameter gets a cell, with a raw type Name when the map has no keyword, even if
        // the call button cannot convert that type.
        if (_TypeMap.ContainsKey(pTypeName)) {
          cell.Label.text = (_TypeMap[pTypeName] + " " + paramlist[i].Name);
        }
        else {
          cell.Label.text = (paramlist[i].ParameterType.Name + " " + paramlist[i].Name);
        }

        // Prefills the input with the parameter's declared default value.
        cell.Input.text = paramlist[i].DefaultValue.ToString();
        args.Add(cell);
      }

      //bind the call fucntion button to invoke the DevMethod
      _CallFunction.onClick.RemoveAllListeners();
      _CallFunction.onClick.AddListener(() => {

        string line = string.Empty;
        object[] paramValues = new object[paramlist.Length];

        for (int i = 0; i < paramlist.Length; ++i) {
          string pTypeName = paramlist[i].ParameterType.Name;

          if ((paramlist[i].ParameterType.IsValueType || paramlist[i].ParameterType == typeof(string)) &&
              _TypeMap.ContainsKey(pTypeName)) {
            line += _TypeMap[pTypeName] + " " +
            paramlist[i].Name +
            ((i != paramlist.Length - 1) ? ", " : string.Empty);

            // Parses the text into the parameter type, for example "42" into Int32 42. Unparsable
            // text throws here, before the invoke, so the dialog stays open. Unsupported types
            // leave their slot null.
            paramValues[i] = Convert.ChangeType(args[i].Input.text, paramlist[i].ParameterType);
          }
          else if (paramlist[i].ParameterType.IsArray &&
                    _TypeMap.ContainsKey(paramlist[i].ParameterType.GetElementType().Name)) {

            //turn 1, 2, 3 into a Typed Array of the elements presented
            string[] strValues = args[i].Input.text.Split(new string[] {","}, System.StringSplitOptions.None);
            Array arrayValues = Array.CreateInstance(paramlist[i].ParameterType.GetElementType(), strValues.Length);

            for (int j = 0; j < strValues.Length; ++j) {
              arrayValues.SetValue(Convert.ChangeType(strValues[j].Trim(), paramlist[i].ParameterType.GetElementType()), j);
            }

            paramValues[i] = arrayValues;
          }
        }

        object result = method.Invoke(obj, paramValues);

        // The log lists parameter types and names, not the values passed, for example "Spawn(int
        // count) => null".
        string fullLine = method.Name + "(" + line + ") => ";
        fullLine += (result != null) ? result.ToString() : "null";
        DevConsoleLine(fullLine);
        // Reached only when the invoke returns normally, so an exception leaves the dialog open.
        _ParameterDialog.SetActive(false);

        _CallFunction.onClick.RemoveAllListeners();
      });

    }
  }

  /// <summary>
  /// The label text has the form "name = value". Any member that is not a property is read as a
  /// field.
  /// </summary>
  void AddDevVariable(MemberInfo member, System.Attribute attribute, object obj) {

    string title = string.Empty;
    if (member is PropertyInfo) {
      PropertyInfo property = member as PropertyInfo;
      title += (property.Name + " = " + property.GetValue(obj, null));
    }
    else {
      FieldInfo field = member as FieldInfo;
      title += (field.Name + " = " + field.GetValue(obj));
    }

    GameObject ButtonObj = GameObject.Instantiate(_DevLabel);
    ButtonObj.transform.SetParent(_VariableList.transform);
    ButtonObj.transform.localScale = Vector3.one;

    Text valueText = ButtonObj.GetComponentInChildren<Text>();
    valueText.text = title;
    // Keys pair the object with its member, so two registered instances of one type each keep
    // their own label.
    _VariableUIDict.Add((obj, member), valueText);

  }

  /// <summary>
  /// Appends the line plus a new "&gt; " prompt, then scrolls to the bottom (0 is the bottom in
  /// normalized position).
  /// </summary>
  void DevConsoleLine(string s) {
    _DevConsole.text += s + "\n > ";
    _ConsoleScroll.verticalNormalizedPosition = 0.0f;
  }


  /// <summary>
  /// Reads every watched member by reflection each frame; unwatched labels keep the value read when
  /// they were created.
  /// </summary>
  void Update() {

    foreach (object obj in GetRegisteredObjects()) {
      foreach (DevMemberInfo info in GetDevVariablesWatched(obj)) {
        if (_VariableUIDict.ContainsKey((obj, info.Info))) {
          _VariableUIDict[(obj, info.Info)].text = GetVariableValue(info.Info, obj);
        }
      }
    }
  }

  //get all class members
  void UpdateMemberDict(object obj) {
    Dictionary<Type, List<DevMemberInfo> > members = new Dictionary<Type, List<DevMemberInfo> >();

    List<System.Reflection.MemberInfo> classMembers = new List<MemberInfo>();
    classMembers.AddRange(obj.GetType().GetMethods(_BindingFlagsAll));
    classMembers.AddRange(obj.GetType().GetProperties(_BindingFlagsAll));
    classMembers.AddRange(obj.GetType().GetFields(_BindingFlagsAll));

    foreach (var member in classMembers) {
      foreach (System.Attribute attribute in member.GetCustomAttributes(true)) {
        Type attributeType = attribute.GetType();

        if (!members.ContainsKey(attributeType)) {
          members.Add(attributeType, new List<DevMemberInfo>());
        }

        members[attributeType].Add(new DevMemberInfo(member, attribute));
      }
    }

    // Replaces any earlier map stored for the same object.
    _AllRegisteredMemberDict[obj] = members;
  }

  void RemoveMemberDict(object obj) {
    if (_AllRegisteredMemberDict.Keys.Contains(obj)) {
      _AllRegisteredMemberDict.Remove(obj);
    }
  }

  IEnumerable<object> GetRegisteredObjects() {
    // Returns the live key collection, not a copy.
    return _AllRegisteredMemberDict.Keys;
  }

  /// <summary>
  /// The overloads without an argument gather entries from all registered objects; the per-object
  /// overloads return an empty list for unknown objects. Each call builds a new list, so callers
  /// cannot change the stored ones.
  /// </summary>
  List<DevMemberInfo> GetDevButtonMethods() {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    foreach (object obj in _AllRegisteredMemberDict.Keys) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevButtonAttribute))) {
        results.AddRange(members[typeof(DevButtonAttribute)]);
      }
    }

    return results;
  }

  List<DevMemberInfo> GetDevButtonMethods(object obj) {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    if (_AllRegisteredMemberDict.ContainsKey(obj)) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevButtonAttribute))) {
        results.AddRange(members[typeof(DevButtonAttribute)]);
      }
    }

    return results;
  }

  List<DevMemberInfo> GetDevAutoFunctions() {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    foreach (object obj in _AllRegisteredMemberDict.Keys) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevAutoFunctionAttribute))) {
        results.AddRange(members[typeof(DevAutoFunctionAttribute)]);
      }
    }

    //also sort by Priority
    results.Sort(new DevPrioritySorter());
    return results;
  }

  List<DevMemberInfo> GetDevAutoFunctions(object obj) {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    if (_AllRegisteredMemberDict.ContainsKey(obj)) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevAutoFunctionAttribute))) {
        results.AddRange(members[typeof(DevAutoFunctionAttribute)]);
      }
    }

    //also sort by Priority
    results.Sort(new DevPrioritySorter());
    return results;
  }

  List<DevMemberInfo> GetDevVariables() {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    foreach (object obj in _AllRegisteredMemberDict.Keys) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevVariableAttribute))) {
        results.AddRange(members[typeof(DevVariableAttribute)]);
      }
    }

    return results;
  }

  List<DevMemberInfo> GetDevVariables(object obj) {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    if (_AllRegisteredMemberDict.ContainsKey(obj)) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevVariableAttribute))) {
        results.AddRange(members[typeof(DevVariableAttribute)]);
      }
    }

    return results;
  }

  /// <summary>
  /// Scans the assembly that declares ViewController for types marked with DevFixtureAttribute, in
  /// the order GetTypes returns them.
  /// </summary>
  List<Type> GetDevFixtures() {

    // the assembly holding the views
    Assembly assembly = Assembly.GetAssembly(typeof(ViewController));

    Type[] types = assembly.GetTypes();

    IEnumerable<Type> devTypes = from type in types
                                 where Attribute.IsDefined(type, typeof(DevFixtureAttribute))
                    select type;

    List<Type> fixtureTypes = new List<Type>();
    foreach (Type type in devTypes) {
      fixtureTypes.Add(type);

    }
    return fixtureTypes;
  }

  List<DevMemberInfo> GetDevVariablesWatched(object obj) {
    List<DevMemberInfo> results = new List<DevMemberInfo>();
    if (_AllRegisteredMemberDict.ContainsKey(obj)) {
      Dictionary<Type, List<DevMemberInfo> > members = _AllRegisteredMemberDict[obj];
      if (members.ContainsKey(typeof(DevVariableAttribute))) {
        foreach (DevMemberInfo member in members[typeof(DevVariableAttribute)]) {
          // Casting to DevVariableAttribute is safe here, because entries are keyed by exact
          // attribute type.
          if ((member.Attribute as DevVariableAttribute).Watch) {
            results.Add(member);
          }
        }
      }
    }

    return results;
  }

  /// <summary>
  /// Reads _MemberDict, not the per-object map. The filtered list is cached on the first call and
  /// returned unchanged afterwards.
  /// </summary>
  List<DevMemberInfo> GetDevVariablesUnwatched() {
    if (_MemberDict.ContainsKey(typeof(DevVariableAttribute))) {

      if (_VarsUnwatched == null) {
        _VarsUnwatched = new List<DevMemberInfo>();

        foreach (DevMemberInfo info in _MemberDict[typeof(DevVariableAttribute)]) {
          if (!((info.Attribute as DevVariableAttribute).Watch)) {
            _VarsUnwatched.Add(info);
          }
        }
      }

      return _VarsUnwatched;
    }

    return new List<DevMemberInfo>();
  }

  /// <summary>
  /// Uses the same format as AddDevVariable: a field health holding 50 yields "health = 50".
  /// </summary>
  string GetVariableValue(MemberInfo member, object obj) {

    string title = string.Empty;
    if (member is PropertyInfo) {
      PropertyInfo property = member as PropertyInfo;
      title += (property.Name + " = " + property.GetValue(obj, null));
    }
    else {
      FieldInfo field = member as FieldInfo;
      title += (field.Name + " = " + field.GetValue(obj));
    }

    return title;
  }


  void LoadCarPool() {
    LoadGlobal(INDEX_CARPOOL, _CarPoolPrefab);
  }

  void LoadFixture() {
    LoadGlobal(INDEX_FIXTURE, _TestFixturePrefab);

  }

  /// <summary>
  /// A child is sure to exist here, because _CurrentIndex leaves INDEX_VIEW only through
  /// LoadGlobal, which instantiates one.
  /// </summary>
  void LoadView() {
    if (_CurrentIndex != INDEX_VIEW) {
      _DevState = DevState.ContextSpecific;
      _Body.SetActive(true);
      Destroy(_AlternateBody.transform.GetChild(0).gameObject);
      ShortcutExtensions.DOSizeDelta(Panel, new Vector2(Panel.sizeDelta.x, _DevSize), 0.2f, false);
      _CurrentIndex = INDEX_VIEW;
    }
  }
  void LoadPlayBack() {
    LoadGlobal(INDEX_PLAYBACK, _PlaybackPrefab);
  }
}

//because MemberInfo doesn't have an Attribute, and I don't want multiple dictionaries
public struct DevMemberInfo {
  /// <summary>
  /// Pairs a member with the one attribute instance that put it in a list, so a member carrying two
  /// attributes produces two entries.
  /// </summary>
  public System.Reflection.MemberInfo Info;
  public System.Attribute Attribute;

  public DevMemberInfo(System.Reflection.MemberInfo member, System.Attribute attribute) {
    Attribute = attribute;
    Info = member;
  }
}

/// <summary>
/// Both entries must carry DevAutoFunctionAttribute, or the casts below yield null and reading
/// Priority throws.
/// </summary>
public class DevPrioritySorter : IComparer<DevMemberInfo> {
  public int Compare(DevMemberInfo a, DevMemberInfo b) {

    int aPriority = (a.Attribute as DevAutoFunctionAttribute).Priority;
    int bPriority = (b.Attribute as DevAutoFunctionAttribute).Priority;

    // Swapping the arguments sorts in descending order: for priorities 5 and 1, Compare(1, 5) is
    // negative, so the entry with 5 comes first.
    return new CaseInsensitiveComparer().Compare(bPriority, aPriority);
  }

}
