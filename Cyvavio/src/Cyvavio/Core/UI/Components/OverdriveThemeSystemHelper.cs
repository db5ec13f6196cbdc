/*
 * Applies theme-specific visuals once, at Start: it picks the first group whose ThemeId exactly
 * equals Cyvavio.ApplicationServices.Sku and pushes that group's settings onto the referenced
 * Image and Text components. Each entry says whether it targets an image or a font, and separate
 * flags choose which properties are overwritten. If no group matches, nothing is changed.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

namespace Cyvavio.Core.UI.Components
{
	/// <summary>
	/// remember, update the OverdrivePrefabEditor.cs if this list is updated, too (list of theme ids)
	/// </summary>

	public class OverdriveThemeSystemHelper : MonoBehaviour 
	{
		[System.Serializable]
		public class SkinnaleComponentObj {
			/// <summary>
			/// MyType decides which half of the fields Start reads; the other half is ignored for
			/// that entry.
			/// </summary>
			public enum Types{
				Image,
				Font,
			}
			public Types MyType;

			// for images
			public Image ImageComponent;
			/// <summary>
			/// The Skin flags are independent, so with SkinImage false and SkinImageTint true only
			/// the colour changes and the sprite stays as it is.
			/// </summary>
			public bool SkinImage = false;
			public Sprite ImageToUse;
			public bool SkinImageTint = false;
			public Color ImageTintToUse =  Color.white;
			
			// for fonts
			public Text TextComponent;
			public bool SkinFont = false;
			public Font FontToUse;
			public bool SkinFontTint = false;
			public Color FontTintToUse =  Color.white;

			public bool Foldout = true;
		}

		[System.Serializable]
		public class SkinnableGroupObj{
			public string ThemeId = string.Empty;
			public List<SkinnaleComponentObj> SkinnableComponents = new List<SkinnaleComponentObj>();
		}

		public List<SkinnableGroupObj> SkinnableElements = new List<SkinnableGroupObj>();

		/// <summary>
		/// Runs once per component lifetime, so later edits to the groups or a changed Sku are not
		/// reapplied.
		/// </summary>
		void Start(){
			List<SkinnaleComponentObj> components = GetComponentsToSkinForTheme();
			if (components == null)
				return;
			for (int i = 0; i < components.Count; i++) {

				// An entry with no target component is skipped silently.
				if ((components [i].MyType == SkinnaleComponentObj.Types.Image) && (components [i].ImageComponent != null)) {
					if (components [i].SkinImage)
						components [i].ImageComponent.sprite = components [i].ImageToUse;
					if (components [i].SkinImageTint)
						components [i].ImageComponent.color = components [i].ImageTintToUse;
				}
					
				if ((components[i].MyType == SkinnaleComponentObj.Types.Font) && (components[i].TextComponent != null)) {
					if (components[i].SkinFont)
						components[i].TextComponent.font = components[i].FontToUse;
					if (components[i].SkinFontTint)
						components[i].TextComponent.color = components[i].FontTintToUse;
				}	
			}
		}

		/// <summary>
		/// iterate current sku sprites
		/// </summary>
		/// <returns>The elements for theme.</returns>
		private List<SkinnaleComponentObj> GetComponentsToSkinForTheme()
		{
			// The match is exact and case-sensitive. If several groups share an id, only the first
			// is used, and its list is returned directly.
			for (int i = 0; i < SkinnableElements.Count; i++) {
				if (SkinnableElements[i].ThemeId == Cyvavio.ApplicationServices.Sku) {
					return SkinnableElements[i].SkinnableComponents;
				}
			}
			// Start treats null as "nothing to skin".
			return null;
		}
	}
}
