using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components {
  /// <summary>
  /// Serializable object we can use to create and save json files that represent themes and skinnable meta data, 
  /// which is used to mimic our Loc structure for swapping themes in our theme system. This script holds that serializable
  /// container object, and read/write functions.
  /// </summary>
  [Serializable]
  public class ThemesJson {

    // This is the currently loaded instance of this object. 
    protected static ThemesJson _CurrentlyLoadedInstance = null;
    public static ThemesJson CurrentlyLoadedInstance {
      get { return _CurrentlyLoadedInstance; }
    }

    // This dictionary maps theme id's to their objects for quicker lookups
    private static Dictionary<string, ThemeObj> _ThemeIdToObjDictionary = new Dictionary<string, ThemeObj>();
    public static Dictionary<string, ThemeObj> ThemeIdToObjDictionary {
      get { return _ThemeIdToObjDictionary; }
    }

    // This dictionary maps theme id's to their skin objects for quicker lookups
    private static Dictionary<string, Dictionary<string, ThemeSkinObj>> _ThemeIdToSkinIdToObjDictionary = new Dictionary<string, Dictionary<string, ThemeSkinObj>>();
    public static Dictionary<string, Dictionary<string, ThemeSkinObj>> ThemeIdToSkinIdToObjDictionary {
      get { return _ThemeIdToSkinIdToObjDictionary; }
    }

    // This dictionary maps theme + skin id's to their skinnable component objects for quicker lookups
    private static Dictionary<string, Dictionary<string, Dictionary<string, ThemeComponentObj>>> _ThemeIdToSkinIdToThemeComponentIdtoObjDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, ThemeComponentObj>>>();
    public static Dictionary<string, Dictionary<string, Dictionary<string, ThemeComponentObj>>> ThemeIdToSkinIdToThemeComponentIdtoObjDictionary {
      get { return _ThemeIdToSkinIdToThemeComponentIdtoObjDictionary; }
    }

    public List<ThemeObj> Themes = new List<ThemeObj>();

    #region Methods

    /// <summary>
    /// Save all these properties to the appropriate files, then update our dictionaries. If jsonData is null it uses our CurrentlyLoadedInstance.
    /// </summary>
    /// <param name="jsonData"></param>
    public static void SaveAll(ThemesJson jsonData = null) {
      // If we are not provided a json object, assume we are saving the current instance
      if (jsonData == null) {
        // With no argument and nothing loaded yet, jsonData stays null and the loops below throw
        // on jsonData.Themes.
        jsonData = _CurrentlyLoadedInstance;
      }

      // Get the path to themes json and create/update it
      string path = ThemesJson.GetThemesJsonPath();
      Directory.CreateDirectory(Path.GetDirectoryName(path));

      // Create an object that contains a list of our id's in a serializable way
      ThemesJson.IdListObj themesListObj = new IdListObj();

      // Fill it with our theme id's
      for (int i = 0; i < jsonData.Themes.Count; i++) {
        // Only ids go into themes.json; skins and components are written to separate files below
        // and rebuilt from them in LoadAll.
        themesListObj.Ids.Add(jsonData.Themes[i].Id);
      }

      // Serialize it
      string json = JsonUtility.ToJson(themesListObj, true);

      // Write it to disk
      File.WriteAllText(path, json);

      /// Save skins

      // Get the path to skins json and create/update it
      path = ThemesJson.GetSkinsJsonPath();

      // Create an object that contains a list of our id's in a serializable way
      ThemesJson.IdListObj skinsListObj = new IdListObj();

      // Fill it with our skin id's
      if (jsonData.Themes.Count > 0) {
        // Skins are taken from the first theme only, because LoadAll gives every theme the same
        // skin list from skins.json. A skin that exists only in a later theme is left out of
        // skins.json and comes back on load only if a component file names it.
        for (int i = 0; i < jsonData.Themes[0].Skins.Count; i++) {
          skinsListObj.Ids.Add(jsonData.Themes[0].Skins[i].Id);
        }

        // Serialize it
        json = JsonUtility.ToJson(skinsListObj, true);

        // Write it to disk
        File.WriteAllText(path, json);
      }

      /// Save skinnable object data

      // Get the components directory path and check if it exists, create it if not
      string componentsFilePath = ThemesJson.GetComponentsJsonPath();
      // The ThemeSystem folder is created before the list files are written; the components
      // folder is created here if it is missing.
      if (!Directory.Exists(componentsFilePath)) {
        Directory.CreateDirectory(componentsFilePath);
      }

      // Create and write a json from our skinnable json data
      for (int t = 0; t < jsonData.Themes.Count; t++) {
        for (int s = 0; s < jsonData.Themes[t].Skins.Count; s++) {
          for (int c = 0; c < jsonData.Themes[t].Skins[s].Components.Count; c++) {
            // Serialize it
            json = JsonUtility.ToJson(jsonData.Themes[t].Skins[s].Components[c], true);

            // Write it to disk
            path = componentsFilePath + "/" + jsonData.Themes[t].Id + "~" + jsonData.Themes[t].Skins[s].Id + "~" + jsonData.Themes[t].Skins[s].Components[c].Id + ".json";
            // Each file is named theme~skin~component.json, and LoadAll splits that name on '~' to
            // place the component. An id that contains '~' would therefore be read back under the
            // wrong theme or skin.
            File.WriteAllText(path, json);
          }
        }
      }

      // Update local dictionaries for quick lookups
      UpdateDictionaries();

    }

    /// <summary>
    /// Writes one component file without changing the in-memory instance. The dictionaries are
    /// rebuilt from the currently loaded instance, so the component shows up in lookups only if
    /// that instance already holds it.
    /// </summary>
    public static void SaveComponent(ThemeComponentObj component, string themeId, string skinId) {
      // First serialize it
      string json = JsonUtility.ToJson(component, true);

      /// Save skinnable object data

      // Get the components directory path
      string componentsFilePath = ThemesJson.GetComponentsJsonPath();

      // Create and write a json from our skinnable json data
      string path = componentsFilePath + "/" + themeId + "~" + skinId + "~" + component.Id + ".json";
      // Unlike SaveAll, this does not create the components folder first, so it needs that folder
      // to exist already.
      File.WriteAllText(path, json);

      // Update local dictionaries for quick lookups
      UpdateDictionaries();
    }

    /// <summary>
    /// Load all these properties from the appropriate files, then update our dictionaries.
    /// </summary>
    public static void LoadAll() {
      // Create a new instance
      ThemesJson newJsonData = new ThemesJson();

      /// Themes

      // Get the path to theme json and load it as a resource
      TextAsset themesTextAsset = Resources.Load<TextAsset>(GetThemesJsonResourcesPath());

      // Convert the json to an object
      IdListObj themesListObj = new IdListObj();
      // If themes.json is missing, the theme list stays empty and themes appear only through the
      // placeholders created from component file names.
      if (themesTextAsset != null) {
        string readJson = themesTextAsset.text;

        // JsonUtility.FromJson returns null for empty text, and the loop below would then throw on
        // themesListObj.Ids.
        themesListObj = JsonUtility.FromJson<IdListObj>(readJson);
      }

      /// Skins

      // Get the path to skin json and load it as a resource
      IdListObj skinsIdListObj = new IdListObj();
      TextAsset skinsTextAsset = Resources.Load<TextAsset>(GetSkinsJsonResourcesPath());

      // Convert the json to an object
      if (skinsTextAsset != null) {
        string readJson = skinsTextAsset.text;

        skinsIdListObj = JsonUtility.FromJson<IdListObj>(readJson);
      }

      // Build list of theme objects and in turn skin objects in each theme
      for (int t = 0; t < themesListObj.Ids.Count; t++) {
        ThemeObj themeObj = new ThemeObj();
        themeObj.Id = themesListObj.Ids[t];

        // Populate that theme's list of skins with the same default list loaded above
        for (int i = 0; i < skinsIdListObj.Ids.Count; i++) {
          ThemeSkinObj skinObj = new ThemeSkinObj();
          skinObj.Id = skinsIdListObj.Ids[i];
          themeObj.Skins.Add(skinObj);
        }
        newJsonData.Themes.Add(themeObj);
      }

      /// Skinnable Objects

      // Get all file locations within the skinnable objects directory
      TextAsset[] skinnableObjsTextAssets = Resources.LoadAll<TextAsset>(GetComponentsJsonResourcesPath());
      // Resources.LoadAll returns the asset name without the .json extension, so filenameIds[1] is
      // the skin id and filenameIds[2] would be the component id.
      for (int i = 0; i < skinnableObjsTextAssets.Length; i++) {
        if (skinnableObjsTextAssets[i] != null) {
          string readJson = skinnableObjsTextAssets[i].text;
          ThemeComponentObj readSkinnableObj = JsonUtility.FromJson<ThemeComponentObj>(readJson);

          if (readSkinnableObj != null) {
            // A file name with no '~' leaves only one element here, and filenameIds[1] then throws
            // IndexOutOfRangeException.
            string[] filenameIds = skinnableObjsTextAssets[i].name.Split("~".ToCharArray());
            string themeIdFromFile = filenameIds[0];
            string skinIdFromFile = filenameIds[1];

            int? themeToInsertIn = null;
            int? skinToInsertln = null;

            // Populate its lists with the default values loaded above using the ids from the file name
            for (int ti = 0; ti < newJsonData.Themes.Count; ti++) {
              if (newJsonData.Themes[ti].Id == themeIdFromFile) {
                themeToInsertIn = ti;
                for (int s = 0; s < newJsonData.Themes[ti].Skins.Count; s++) {
                  if (newJsonData.Themes[ti].Skins[s].Id == skinIdFromFile) {
                    skinToInsertln = s;
                    // The component is added to each skin with a matching id, so theme lists that
                    // repeat an id get the same object more than once. UpdateDictionaries then
                    // fails on the duplicate key.
                    newJsonData.Themes[ti].Skins[s].Components.Add(readSkinnableObj);
                  }
                }
              }
            }

            // If it did not get inserted in, create a placeholder one for this theme + skin
            if (themeToInsertIn == null) {
              // Create new objects to hold the ids we got from the filename
              ThemeObj namedThemeObj = new ThemeObj();
              namedThemeObj.Id = themeIdFromFile;
              ThemeSkinObj namedSkinObj = new ThemeSkinObj();
              namedSkinObj.Id = skinIdFromFile;
              namedSkinObj.Components.Add(readSkinnableObj);

              // Add the skin placeholder object to the theme placeholder's list
              namedThemeObj.Skins.Add(namedSkinObj);

              // Add the placeholder theme to the main theme list
              newJsonData.Themes.Add(namedThemeObj);
            } else if (skinToInsertln == null) {
              // If it did get inserted into a theme, but its skin wasn't found, create a placeholder to get inserted
              // Create new objects to hold the ids we got from the filename
              ThemeSkinObj namedSkinObj = new ThemeSkinObj();
              namedSkinObj.Id = skinIdFromFile;
              namedSkinObj.Components.Add(readSkinnableObj);

              // Add the skin placeholder object to the theme placeholder's list
              newJsonData.Themes[themeToInsertIn.Value].Skins.Add(namedSkinObj);
            }
          } else {
            Debug.LogError("ThemeSystem.LoadJson: Failed to convert json to component file! File: " + skinnableObjsTextAssets[i].name);
          }
        } else {
          Debug.LogError("ThemeSystem.LoadJson: Failed to component file!");
        }
      }

      // Update our local object
      UpdateCurrentlyLoadedInstance(newJsonData);

      // Update local dictionaries for quick lookups
      UpdateDictionaries();

      }

    /// <summary>
    /// Updates our local dictionary which is used for quick lookups for theme, skin, and skinnable object properties
    /// </summary>
    public static void UpdateDictionaries() {
      // The dictionaries are cleared and filled again rather than patched. References kept from
      // before a rebuild can therefore go stale.
      ThemeIdToObjDictionary.Clear();
      ThemeIdToSkinIdToObjDictionary.Clear();
      ThemeIdToSkinIdToThemeComponentIdtoObjDictionary.Clear();

      // If we have a loaded instance, update everything
      if (_CurrentlyLoadedInstance != null) {
        // Loop through the themes and add them to our theme id dictionary
        for (int t = 0; t < _CurrentlyLoadedInstance.Themes.Count; t++) {
          // Dictionary.Add throws on a duplicate id, so theme ids, skin ids within a theme, and
          // component ids within a skin must each be unique. A null id also throws.
          ThemeIdToObjDictionary.Add(_CurrentlyLoadedInstance.Themes[t].Id, _CurrentlyLoadedInstance.Themes[t]);

          // Loop through each theme's skins and add them to our skin id dictionary
          for (int s = 0; s < CurrentlyLoadedInstance.Themes[t].Skins.Count; s++) {
            // A theme with no skins gets no inner dictionary, and GetSkinById then returns null
            // for it rather than throwing.
            if (!ThemeIdToSkinIdToObjDictionary.ContainsKey(_CurrentlyLoadedInstance.Themes[t].Id)) {
              // Add a dictionary that maps skin id's to skin objects to our dictionary
              ThemeIdToSkinIdToObjDictionary.Add(_CurrentlyLoadedInstance.Themes[t].Id, new Dictionary<string, ThemeSkinObj>());
            }
            // Now add the list of skin ids by their theme keys
            ThemeIdToSkinIdToObjDictionary[_CurrentlyLoadedInstance.Themes[t].Id].Add(_CurrentlyLoadedInstance.Themes[t].Skins[s].Id, _CurrentlyLoadedInstance.Themes[t].Skins[s]);

            // Loop through each skin's list of skinnable components and add them to our component id dictionary
            for (int c = 0; c < CurrentlyLoadedInstance.Themes[t].Skins[s].Components.Count; c++) {
              if (!ThemeIdToSkinIdToThemeComponentIdtoObjDictionary.ContainsKey(_CurrentlyLoadedInstance.Themes[t].Id)) {
                // Add a dictionary that maps theme + skin ids to skinnable object id lists
                ThemeIdToSkinIdToThemeComponentIdtoObjDictionary.Add(_CurrentlyLoadedInstance.Themes[t].Id, new Dictionary<string, Dictionary<string, ThemeComponentObj>>());
              }

              if (!ThemeIdToSkinIdToThemeComponentIdtoObjDictionary[_CurrentlyLoadedInstance.Themes[t].Id].ContainsKey(_CurrentlyLoadedInstance.Themes[t].Skins[s].Id)) {
                // Add a list of component objects by their theme and skin keys
                ThemeIdToSkinIdToThemeComponentIdtoObjDictionary[_CurrentlyLoadedInstance.Themes[t].Id].Add(_CurrentlyLoadedInstance.Themes[t].Skins[s].Id, new Dictionary<string, ThemeComponentObj>());
              }
              ThemeIdToSkinIdToThemeComponentIdtoObjDictionary[_CurrentlyLoadedInstance.Themes[t].Id][_CurrentlyLoadedInstance.Themes[t].Skins[s].Id].Add(_CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c].Id, _CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c]);
            }
          }
        }
      }
    }

    /// <summary>
    /// The ...ResourcesPath methods give Resources.Load paths, which are relative to a Resources
    /// folder and have no extension. The ...Path methods give the matching files on disk under
    /// Application.dataPath for writing.
    /// </summary>
    public static string GetComponentsJsonResourcesPath() {
      return "ThemeSystem/ThemeComponents";
    }

    /// <summary>
    /// Application.dataPath points at the project's Assets folder only in the editor. In a player
    /// build, writing to these paths does not change the bundled Resources.
    /// </summary>
    public static string GetComponentsJsonPath() {
      return Application.dataPath + "/Resources/ThemeSystem/ThemeComponents";
    }

    public static string GetSkinsJsonResourcesPath() {
      return "ThemeSystem/skins";
    }

    public static string GetSkinsJsonPath() {
      return Application.dataPath + "/Resources/ThemeSystem/skins.json";
    }

    public static string GetThemesJsonResourcesPath() {
      return "ThemeSystem/themes";
    }

    public static string GetThemesJsonPath() {
      return Application.dataPath + "/Resources/ThemeSystem/themes.json";
    }

    #region Getters

    public static ThemeObj GetCurrentTheme() {
      // The current ids come from the ThemeSystemUtils singleton, which reads PlayerPrefs, so
      // these lookups follow the player's saved choice.
      return GetThemeById(ThemeSystemUtils.sInstance.GetCurrentThemeId());
    }

    public static ThemeSkinObj GetCurrentThemeSkin() {
      return GetSkinById(ThemeSystemUtils.sInstance.GetCurrentSkinId());
    }

    public static ThemeObj GetThemeById(string id) {
      // Both the null returns and ContainsKey rely on a non-null id; a null key makes ContainsKey
      // throw ArgumentNullException.
      if (ThemeIdToObjDictionary.ContainsKey(id)) {
        return ThemeIdToObjDictionary[id];
      }
      return null;
    }

    public static ThemeSkinObj GetSkinById(string skinId) {
      // Looks the skin up under the current theme, not across all themes.
      return GetSkinById(ThemeSystemUtils.sInstance.GetCurrentThemeId(), skinId);
    }

    public static ThemeSkinObj GetSkinById(string themeId, string skinId) {
      if (ThemeIdToSkinIdToObjDictionary.ContainsKey(themeId) && ThemeIdToSkinIdToObjDictionary[themeId].ContainsKey(skinId)) {
        return ThemeIdToSkinIdToObjDictionary[themeId][skinId];
      }
      return null;
    }

    public static ThemeComponentObj GetComponentById(string componentId) {
      return GetComponentById(ThemeSystemUtils.sInstance.GetCurrentThemeId(), ThemeSystemUtils.sInstance.GetCurrentSkinId(), componentId);
    }

    public static ThemeComponentObj GetComponentById(string themeId, string skinId, string componentId) {
      if (ThemeIdToSkinIdToThemeComponentIdtoObjDictionary.ContainsKey(themeId) && ThemeIdToSkinIdToThemeComponentIdtoObjDictionary[themeId].ContainsKey(skinId) && ThemeIdToSkinIdToThemeComponentIdtoObjDictionary[themeId][skinId].ContainsKey(componentId)) {
        return ThemeIdToSkinIdToThemeComponentIdtoObjDictionary[themeId][skinId][componentId];
      }
      return null;
    }

    /// <summary>
    /// These collectors walk the loaded instance, not the dictionaries, and throw if LoadAll has
    /// not run. Ids come back in first-seen order without duplicates; the List.Contains check makes
    /// each call O(n²).
    /// </summary>
    public static List<string> GetAllComponentIdsByType(ComponentTypes type) {
      List<string> newList = new List<string>();
      for (int t = 0; t < CurrentlyLoadedInstance.Themes.Count; t++) {
        for (int s = 0; s < CurrentlyLoadedInstance.Themes[t].Skins.Count; s++) {
          for (int c = 0; c < CurrentlyLoadedInstance.Themes[t].Skins[s].Components.Count; c++) {
            if (!newList.Contains(CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c].Id) && CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c].Type == type) {
              newList.Add(CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c].Id);
            }
          }
        }
      }
      return newList;
    }

    public static List<string> GetAllComponentIds() {
      List<string> newList = new List<string>();
      for (int t = 0; t < CurrentlyLoadedInstance.Themes.Count; t++) {
        for (int s = 0; s < CurrentlyLoadedInstance.Themes[t].Skins.Count; s++) {
          for (int c = 0; c < CurrentlyLoadedInstance.Themes[t].Skins[s].Components.Count; c++) {
            if (!newList.Contains(CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c].Id)) {
              newList.Add(CurrentlyLoadedInstance.Themes[t].Skins[s].Components[c].Id);
            }
          }
        }
      }
      return newList;
    }

    /// <summary>
    /// Skin ids are gathered from all themes, so GetCurrentSkinId can accept an id that the current
    /// theme does not have. GetSkinById would then return null.
    /// </summary>
    public static List<string> GetAllSkinIds() {
      List<string> newList = new List<string>();
      for (int t = 0; t < CurrentlyLoadedInstance.Themes.Count; t++) {
        for (int s = 0; s < CurrentlyLoadedInstance.Themes[t].Skins.Count; s++) {
          if (!newList.Contains(CurrentlyLoadedInstance.Themes[t].Skins[s].Id)) {
            newList.Add(CurrentlyLoadedInstance.Themes[t].Skins[s].Id);
          }
        }
      }
      return newList;
    }

    public static List<string> GetAllThemeIds() {
      List<string> newList = new List<string>();
      for (int t = 0; t < CurrentlyLoadedInstance.Themes.Count; t++) {
        if (!newList.Contains(CurrentlyLoadedInstance.Themes[t].Id)) {
          newList.Add(CurrentlyLoadedInstance.Themes[t].Id);
        }
      }
      return newList;
    }

    #endregion

    #region Setters

    private static void UpdateCurrentlyLoadedInstance(ThemesJson updatedInstance) {
      _CurrentlyLoadedInstance = updatedInstance;
    }

    #endregion

    #endregion

    #region Internal Classes

    /// <summary>
    /// Theme object container which hold data relevant to our theme, such as its id (in this case the filename), and the list of skin objects
    /// </summary>
    [Serializable]
    public class ThemeObj {
      public string Id = null;

      public List<ThemeSkinObj> Skins = new List<ThemeSkinObj>();

      public ThemeObj() { }

      /// <summary>
      /// Shallow copy: the Skins list is shared with source, so adding or removing a skin through
      /// one shows in the other.
      /// </summary>
      public ThemeObj(ThemeObj source) {
        Id = source.Id;
        Skins = source.Skins;
      }
    }

    /// <summary>
    /// Skin object container which holds data relevant to our skins, such as its id, and the list of skinnable components
    /// </summary>
    [Serializable]
    public class ThemeSkinObj {
      public string Id = null;

      public List<ThemeComponentObj> Components = new List<ThemeComponentObj>();

      public ThemeSkinObj() { }

      /// <summary>
      /// Shallow copy: the Components list is shared with source.
      /// </summary>
      public ThemeSkinObj(ThemeSkinObj source) {
        Id = source.Id;
        Components = source.Components;
      }
    }

    /// <summary>
    /// The enum values for the type of skinnable object you will be using. The container which will hold its data will be based on this. 
    /// </summary>
    public enum ComponentTypes {
      Button,
      Image,
      Text,
      TextMeshPro
    }

    /// <summary>
    /// The underlay types for TMP text components
    /// </summary>
    public enum TMPUnderlayTypes {
      None,
      Normal,
      Inner
    }

    /// <summary>
    /// Skinnable component object container which holds info relevant to that component, and what type it is.
    /// </summary>
    [Serializable]
    public class ThemeComponentObj {
      /// <summary>
      /// The id of this skinnable component
      /// </summary>
      public string Id = null;

      /// <summary>
      /// the type of UI component this is. This will matter slightly when we parse this structure for serialization 
      /// (we won't parse every skinning option for every component type)
      /// </summary>
      public ComponentTypes Type = ComponentTypes.Button;

      //--------------------------------------------
      //-- Universal Skinning Options First
      //-------------------------------------------- 

      /// <summary>
      /// flag to determine if we are skinning this object's color
      /// </summary>
      public bool SkinImageColor = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public Color ImageColor = Color.white;

      /// <summary>
      /// flag to determine if we are skinning this object's font color
      /// </summary>
      public bool SkinFontColor = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public Color FontColor = Color.white;

      /// <summary>
      /// flag to determine if we are skinning this object's image
      /// </summary>
      public bool SkinImage = false;

      /// <summary>
      /// the skinning value (which is a key to a resource sprite we will load on runtime for skinning)
      /// </summary>
      public string ImageResourceKey = null;

      /// <summary>
      /// flag to determine if we are skinning this object's font
      /// </summary>
      public bool SkinFont = false;

      /// <summary>
      /// Stored as int rather than an enum, so the meaning of each value depends on the code that
      /// applies it.
      /// </summary>
      public bool SkinFontStyle = false;

      public int FontStyle = 0;

      public bool SkinTextAlignment = false;

      public int TextAlignment = 0;

      public bool SkinTextOverflow = false;

      public int TextOverflow = 0;

      /// <summary>
      /// the skinning value (which is a key to a resource font we will load on runtime for skinning)
      /// </summary>
      public string FontResourceKey = null;

      /// <summary>
      /// flag to determine if we are skinning our font size smaller by some amount
      /// </summary>
      public bool SkinFontSize = false;

      /// <summary>
      /// the skinning value (which is subtracted from the component's font size)
      /// </summary>
      public int FontSizeOffset = 0;

      /// <summary>
      /// flag to determine if we are skinning this object's transition function
      /// </summary>
      public bool SkinButtonTransition = false;

      /// <summary>
      /// flag to determine if we are skinning this object's rect transform properties
      /// </summary>
      public bool SkinRectTF = false;

      /// <summary>
      /// flag to determine if we are skinning if we shrink the graphic when the button is clicked or long pressed (or similar)
      /// </summary>
      public bool SkinShrinkOnClick = false;

      /// <summary>
      /// the skinning value (whether we do the scale or not)
      /// </summary>
      public bool ShrinkOnClick = false;

      /// <summary>
      /// flag to determine if we are skinning the amount we shrink the graphic when the button is clicked or long pressed (or similar)
      /// </summary>
      public bool SkinShrinkScale = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public float ShrinkScale = 0;

      /// <summary>
      /// flag to determine if we are skinning shadow for this object
      /// </summary>
      public bool SkinShadowEnabled = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public bool ShadowEnabled = false;

      /// <summary>
      /// flag to determine if we are skinning shadow color for this object
      /// </summary>
      public bool SkinShadowColor = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public Color ShadowColor = Color.white;

      /// <summary>
      /// flag to determine if we are skinning shadow distance for this object
      /// </summary>
      public bool SkinShadowDistance = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public Vector2 ShadowDistance = new Vector2();

      /// <summary>
      /// flag to determine if we are skinning shadow UseGraphicAlpha for this object
      /// </summary>
      public bool SkinShadowUseGraphicAlpha = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public bool ShadowUseGraphicAlpha = false;

      /// <summary>
      /// flag to determine if we are skinning outline color for this object (for TMP objects)
      /// </summary>
      public bool SkinTMPOutlineColor = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public Color TMPOutlineColor = Color.white;

      /// <summary>
      /// flag to determine if we are skinning outline thickness for this object (for TMP objects)
      /// </summary>
      public bool SkinTMPOutlineThickness = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public float TMPOutlineThickness = 0;

      //--------------------------------------------
      //-- Button Only Skinning Options
      //-------------------------------------------- 

      /// <summary>
      /// flag to determine if we are skinning our button's sprite swapping image array
      /// </summary>
      public bool SkinButtonImageArray = false;

      /// <summary>
      /// the skinning value
      /// </summary>
      public ButtonImageObj[] ButtonImageArray = new ButtonImageObj[0];

      public bool SkinAutoSizing = false;

      public bool EnableAutoSizing = false;

      public float AutoSizingMin = 0f;

      public float AutoSizingMax = 0f;

      //--------------------------------------------
      //-- Object Containers for Skinnable Properties 
      //-- Currently just used for holding skinning values
      //--------------------------------------------  

      /// <summary>
      /// The skinnable properties of our rect transform
      /// </summary>
      public RectTFObj RectTF = new RectTFObj();

      /// <summary>
      /// The skinnable properties of our button's transition function and related properties
      /// </summary>
      public ButtonTransitionObj ButtonTransition = new ButtonTransitionObj();

      /// <summary>
      /// flag to determine if we are skinning our shader properties
      /// </summary>
      public bool SkinShaderProperties = false;

      /// <summary>
      /// The skinnable properties of our shader material
      /// </summary>
      public ShaderPropertiesObj ShaderProperties = new ShaderPropertiesObj();

      /// <summary>
      /// flag to determine if we are skinning our mask properties
      /// </summary>
      public bool SkinMaskProperties = false;

      /// <summary>
      /// The skinnable properties of our mask
      /// </summary>
      public MaskPropertiesObj MaskProperties = new MaskPropertiesObj();

      /// <summary>
      /// Default constructor
      /// </summary>
      public ThemeComponentObj() { }
    }

    #endregion

    #region Internal Struct Containers

    /// <summary>
    /// JsonUtility cannot serialize a bare List at the top level, so the id lists are wrapped in
    /// this object.
    /// </summary>
    [Serializable]
    public class IdListObj {
      public List<string> Ids = new List<string>();
    }

    /// <summary>
    /// Serializable object which holds our contents and methods for serializing mask component properties
    /// </summary>
    [Serializable]
    public class MaskPropertiesObj {

      /// <summary>
      /// Whether the mask is enabled or disabled
      /// </summary>
      public bool MaskEnabled = false;

      /// <summary>
      /// Whether the mask is showing the graphic or not
      /// </summary>
      public bool ShowMaskGraphic = false;

      /// <summary>
      /// Default constructor
      /// </summary>
      public MaskPropertiesObj() { }
    }

    /// <summary>
    /// Serializable object which holds our contents and methods for serializing shader material properties
    /// </summary>
    [Serializable]
    public class ShaderPropertiesObj {

      /// <summary>
      /// The filepath to our material so we can swap it when skinning
      /// </summary>
      public string MaterialResourceKey = string.Empty;

      /// <summary>
      /// Base class container for shader properties
      /// </summary>
      [Serializable]
      public class ShaderProperty {

        /// <summary>
        /// Key for property
        /// </summary>
        public string Key = string.Empty;
      }
      
      /// <summary>
      /// Class container for shader color properties
      /// </summary>
      [Serializable]
      public class ShaderColorProperty : ShaderProperty {

        /// <summary>
        /// Value for color
        /// </summary>
        public Color Value = Color.white;
      }

      /// <summary>
      /// Class container for shader float properties
      /// </summary>
      [Serializable]
      public class ShaderFloatProperty : ShaderProperty {

        /// <summary>
        /// Value for float
        /// </summary>
        public float Value = 0;
      }

      /// <summary>
      /// Class container for shader int properties
      /// </summary>
      [Serializable]
      public class ShaderIntProperty : ShaderProperty {

        /// <summary>
        /// Value for int
        /// </summary>
        public int Value = 0;
      }

      /// <summary>
      /// This object holds a list of our shader color properties
      /// </summary>
      public List<ShaderColorProperty> ColorProperties = new List<ShaderColorProperty>();

      /// <summary>
      /// This object holds a list of our shader float properties
      /// </summary>
      public List<ShaderFloatProperty> FloatProperties = new List<ShaderFloatProperty>();

      /// <summary>
      /// Default constructor
      /// </summary>
      public ShaderPropertiesObj() { }

      /// <summary>
      /// Returns the color property index if the key is found
      /// </summary>
      /// <returns></returns>
      public int GetColorPropertyIndex(string key) {
        for (int i = 0; i < ColorProperties.Count; i++) {
          if (ColorProperties[i].Key == key) {
            return i;
          }
        }
        // -1 means the key was not found; the set methods below test for that value.
        return -1;
      }

      /// <summary>
      /// Sets a color shader property, adding it if the key is not found
      /// </summary>
      /// <param name="key"></param>
      /// <param name="value"></param>
      public void SetColorProperty(string key, Color value) {
        int index = GetColorPropertyIndex(key);
        // The first match wins, so keys stay unique as long as properties are added only through
        // this method.
        if (index == -1) {
          ShaderColorProperty property = new ShaderColorProperty();
          property.Key = key;
          property.Value = value;
          ColorProperties.Add(property);
        }
        else {
          ColorProperties[index].Value = value;
        }
      }

      /// <summary>
      /// Returns the float property index if the key is found
      /// </summary>
      /// <returns></returns>
      public int GetFloatPropertyIndex(string key) {
        for (int i = 0; i < FloatProperties.Count; i++) {
          if (FloatProperties[i].Key == key) {
            return i;
          }
        }
        return -1;
      }

      /// <summary>
      /// Sets a float shader property, adding it if the key is not found
      /// </summary>
      /// <param name="key"></param>
      /// <param name="value"></param>
      public void SetFloatProperty(string key, float value) {
        int index = GetFloatPropertyIndex(key);
        if (index == -1) {
          ShaderFloatProperty property = new ShaderFloatProperty();
          property.Key = key;
          property.Value = value;
          FloatProperties.Add(property);
        }
        else {
          FloatProperties[index].Value = value;
        }
      }
    }

    /// <summary>
    /// Serializable object which holds our contents and methods for serializing rect transform properties
    /// </summary>
    [Serializable]
    public class RectTFObj {

      /// <summary>
      /// Our anchored position vector2
      /// </summary>
      public Vector2 AnchoredPosition = new Vector2();

      /// <summary>
      /// Our 3D anchored position vector3
      /// </summary>
      public Vector3 AnchoredPosition3D = new Vector3();

      /// <summary>
      /// Our anchored max position vector2
      /// </summary>
      public Vector2 AnchorMax = new Vector2();

      /// <summary>
      /// Our anchored min position vector2
      /// </summary>
      public Vector2 AnchorMin = new Vector2();

      /// <summary>
      /// Our offset max vector2
      /// </summary>
      public Vector2 OffsetMax = new Vector2();

      /// <summary>
      /// Our offset min vector2
      /// </summary>
      public Vector2 OffsetMin = new Vector2();

      /// <summary>
      /// Our pivot vector2
      /// </summary>
      public Vector2 Pivot = new Vector2();

      /// <summary>
      /// Our rect
      /// </summary>
      public Rect Rect = new Rect();

      /// <summary>
      /// Our size delta vector2
      /// </summary>
      public Vector2 SizeDelta = new Vector2();
    }

    /// <summary>
    /// Serializable object which holds our contents and methods for serializing graphic properties for our buttons
    /// </summary>
    [Serializable]
    public class ButtonImageObj {
      // The path to the sprite we will swap to when this button is pressed
      public string PressedSpriteResourceKey;

      // The color we will change to for the pressed graphic
      public Color PressedSpriteColor;

      // The path to the sprite we will swap to when this button is disabled
      public string DisabledSpriteResourceKey;

      // The color we will change to for the disabled graphic
      public Color DisabledSpriteColor;
    }

    [Serializable]
    public class ButtonTransitionObj {

      // The type of button transition function this is (can be sprite swapping, color tinting, animations, or none)
      public Selectable.Transition Type = Selectable.Transition.None;

      // This object holds paths we need to load sprites from for highlighted, pressed, and disabled states
      public SpriteBlockObj SpriteBlock = new SpriteBlockObj();

      // This object holds all the values for normal, highlighted, pressed, selected, and disabled transitions for color tinting
      public ColorBlock ColorBlock = new ColorBlock();

      // This object holds all the names of triggers for our animation functionality
      public AnimationTriggers AnimationTriggers = new AnimationTriggers();

      // the key to our animator controller for animation functionality
      public string AnimatorContollerResourceKey = string.Empty;

    }

    /// <summary>
    /// Serializable object which holds paths needed to load highlight, pressed, and disabled sprites for sprite swapping functionality
    /// </summary>
    [Serializable]
    public class SpriteBlockObj {
      /// the path to our highlighted sprite
      public string HighlightedImageResourceKey = string.Empty;

      /// the path to our pressed sprite
      public string PressedImageResourceKey = string.Empty;

      /// the path to our disabled sprite
      public string DisabledImageResourceKey = string.Empty;
    }

    #endregion
  }
}
