using System.IO;
using UnityEngine;

namespace Cyvavio.Core.UI.Components {
  /// <summary>
  /// Serializable json obj which saves out the meta data needed for skinning so that we can preview what the
  /// skinning properties could look like in runtime with base values
  /// </summary>
  public class SkinnableMetaJson {

    #region Varables

    /// <summary>
    /// This builds the project-level Temp folder by swapping "Assets" for "Temp" in
    /// Application.dataPath. Replace changes every "Assets" in the path, so a parent folder with
    /// that name would also be changed.
    /// </summary>
    private static readonly string _kSavePath = Application.dataPath.Replace("Assets", "Temp/ISkinnableMeta/");

    /// <summary>
    /// Whether the base skin is previewing a skin or not
    /// </summary>
    public bool IsPreview = false;

    /// <summary>
    /// Used to pass the theme we are viewing a preview of
    /// </summary>
    public string PreviewThemeIdShowing = null;

    /// <summary>
    /// Used to pass the skin we are viewing a preview of
    /// </summary>
    public string PreviewSkinIdShowing = null;

    /// <summary>
    /// Used to pass the skinnable component we are viewing a preview of
    /// </summary>
    public string PreviewComponentIdShowing = null;

    /// <summary>
    /// Whether or not it thins skinning is allowed through the runtime
    /// </summary>
    public bool ShowRuntimeSkinningOptions = false;

    /// <summary>
    /// Whether or not it thins skinning is allowed through the editor
    /// </summary>
    public bool ShowEditorSkinningOptions = false;

    /// <summary>
    /// Whether or not it thins skinning is allowed through the saving system
    /// </summary>
    public bool ShowSavingSkinningOptions = false;

    /// <summary>
    /// Saving the font component for previewing purposes
    /// </summary>
    public Font SerializedFont = null;

    /// <summary>
    /// Saving a color component for previewing purposes
    /// </summary>
    public Color SerializedColor = Color.white;

    /// <summary>
    /// Saving the font size component for previewing purposes
    /// </summary>
    public int SerializeFontSize = 0;

    /// <summary>
    /// Saving the sprite component for previewing purposes
    /// </summary>
    public Sprite SerializedSprite = null;

    /// <summary>
    /// Saving the button transition component for previewing purposes
    /// </summary>
    public ThemesJson.ButtonTransitionObj SerializedTransition = null;

    /// <summary>
    /// Saving the outline color component for previewing purposes
    /// </summary>
    public Color SerializeOutlineColor = Color.white;

    /// <summary>
    /// Saving the outline thickness component for previewing purposes
    /// </summary>
    public float SerializeOutlineThickness = 0;

    /// <summary>
    /// Saving the material component for previewing purposes
    /// </summary>
    public Material SerializedMaterial = null;

    /// <summary>
    /// Saving the mask properties component for previewing purposes
    /// </summary>
    public ThemesJson.MaskPropertiesObj SerializedMaskProperties = null;

    #endregion

    #region Methods

    /// <summary>
    /// Default constructor
    /// </summary>
    public SkinnableMetaJson() { }

    /// <summary>
    /// The id is joined straight onto the folder path with no extension. It must be a valid file
    /// name, and the same id must be used for saving and loading.
    /// </summary>
    public static SkinnableMetaJson LoadJson(string id) {
      if (File.Exists(_kSavePath + id)) {
        string text = File.ReadAllText(_kSavePath + id);
        // Object fields such as Font, Sprite and Material are stored by JsonUtility as instance
        // references. Those only resolve inside the editor session that wrote them, which suits
        // this Temp preview data.
        return JsonUtility.FromJson<SkinnableMetaJson>(text);
      }
      return null;
    }

    public static void SaveJson(string id, SkinnableMetaJson obj) {
      // CreateDirectory does nothing if the folder already exists, so it is safe to call on every
      // save.
      Directory.CreateDirectory(_kSavePath);
      string json = JsonUtility.ToJson(obj, false);
      File.WriteAllText(_kSavePath + id, json);
    }
    #endregion
  }
}
