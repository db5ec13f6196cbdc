using UnityEngine;
using UnityEngine.UI;
using System;

using Cyvavio.Core.UI.Components;
using Cyvavio.Core.Utilities;

namespace Cyvavio.UI
{
	/// <summary>
	/// Cyvavio UI text. A specialized text for Cyvavio products.
	/// </summary>
	public class OverdriveText : CyvavioText
	{
		private const string DRIVESANS = "DRIVESANS";

		[SerializeField] protected bool _OverrideSkinShadowEnabled = false;
		[SerializeField] protected bool _OverrideSkinShadowColor = false;
		[SerializeField] protected bool _OverrideSkinShadowDistance = false;
		[SerializeField] protected bool _OverrideSkinShadowUseGraphicAlpha = false;

		/// <summary>
		/// The localized text key.
		/// </summary>
		private string _LocalizedTextKey = "";

		/// <summary>
		/// used for display rather than m_Text (the text before the localization takes place)
		/// </summary>
		private string _DisplayText = "";

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public override string text {
			get
			{
				// The getter returns the raw string, which may be a "#key"; use DisplayText for
				// what is actually shown.
				return m_Text;
			}
			set
			{
				var str = value;
				if (String.IsNullOrEmpty(str))
				{
					// Clearing an already empty text does nothing, so no redraw is requested.
					if (String.IsNullOrEmpty(m_Text))
						return;
					m_Text = "";
					_DisplayText = "";
					SetVerticesDirty();
				}
				else if (m_Text != str)
				{
					m_Text = str;
					SetLocalizedText( m_Text );
					SetVerticesDirty();
					SetLayoutDirty();
				}
			}
		}

		/// <summary>
		/// if the m_Text starts with a # assume that it is strictly a key and use our localized text. Otherwise use normal text.
		/// </summary>
		/// <value>The display text.</value>
		public virtual string DisplayText {
			get 
			{ 
				return String.IsNullOrEmpty(_DisplayText) ? m_Text : _DisplayText; 
			}
		}

		/// <summary>
		/// Filters out keys from normal text. if the first char is a # and more text follows it then it is a key
		/// </summary>
		/// <returns><c>true</c>, if localization key was ised, <c>false</c> otherwise.</returns>
		/// <param name="text">Text.</param>
		private bool IsLocalizationKey( string text ) {
			// A lone "#" is not a key and is shown as typed.
			return ( ( text != string.Empty ) && 
				( text.Length > 1 ) && 
				( '#' == text[0] ) );
		}

		/// <summary>
		/// based on the given text, set our _DisplayText with localization 
		/// if use is drive sans, maek sure it is capitalized
		/// </summary>
		/// <param name="text">Text.</param>
		private void SetLocalizedText( string text ) {
			if (!IsLocalizationKey (text)) {

				// With no font the name falls back to "Arial", which never triggers
				// capitalisation.
				string fontName = (font == null) ? "Arial" : font.name.ToUpper();

				if( fontName.Contains( DRIVESANS ) ) {
					text = text.ToUpper ();
				}

				// Plain text overwrites m_Text as well, so with the capital-only typeface the
				// getter returns the upper-cased string, not the one assigned.
				m_Text = _DisplayText = text;

			} else {
				// Only the key is kept in m_Text; the translated string lives in _DisplayText, so
				// the two differ for keyed text.
				this._LocalizedTextKey = text.Substring(1);
				_DisplayText = Localization.Get (this._LocalizedTextKey);
			}
		}

		protected override void Awake(){
			SetLocalizedText (m_Text);
			SetVerticesDirty();
			SetLayoutDirty();
		}

		/// <summary>
		/// Sets the vertex helper buffer to match the "final" string to be displayed, so we can properly scale the effects to that text. base.onPopulate uses the m_Text, so we need to set what it is going to populate
		/// to _DisplayText.
		/// </summary>
		/// <param name="vh">Vh.</param>
		protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh)
		{
			string originalString = null;
			// Base mesh generation reads m_Text, so it is swapped for the translated string for
			// the duration of the call and restored afterwards.
			if (m_Text != DisplayText) {
				originalString = m_Text;
				m_Text = _DisplayText;
			}

			base.OnPopulateMesh (vh);

			// reset m_Text if needed
			if (originalString != null) {
				m_Text = originalString;
			}
		}

		public override float preferredWidth
		{
			get
			{
				var settings = GetGenerationSettings(Vector2.zero);
				// Layout measures the displayed string so a key is sized by its translation, not
				// by the key text.
				return cachedTextGeneratorForLayout.GetPreferredWidth( DisplayText, settings) / pixelsPerUnit;
			}
		}

		public override float preferredHeight
		{
			get
			{
				var settings = GetGenerationSettings(new Vector2(rectTransform.rect.size.x, 0.0f));
				return cachedTextGeneratorForLayout.GetPreferredHeight(DisplayText, settings) / pixelsPerUnit;
			}
		}

		public virtual bool OverrideSkinShadowEnabled {
			get{ return this._OverrideSkinShadowEnabled; }
			set{ this._OverrideSkinShadowEnabled = value; }
		}
		public virtual bool OverrideSkinShadowColor {
			get{ return this._OverrideSkinShadowColor; }
			set{ this._OverrideSkinShadowColor = value; }
		}
		public virtual bool OverrideSkinShadowDistance {
			get{ return this._OverrideSkinShadowDistance; }
			set{ this._OverrideSkinShadowDistance = value; }
		}
		public virtual bool OverrideSkinShadowUseGraphicAlpha {
			get{ return this._OverrideSkinShadowUseGraphicAlpha; }
			set{ this._OverrideSkinShadowUseGraphicAlpha = value; }
		}

		/// <summary>
		/// Updates our shadow according to the skinning overrides +  platform defaults.
		/// </summary>
		/// <param name="themeId">Theme identifier.</param>
		/// <param name="skinId">Skin identifier.</param>
		public override void UpdateSkinnableElements(string themeId, string skinId)
		{
			base.UpdateSkinnableElements(themeId, skinId);

			// Without a linked component only the base skinning applies and the shadow is left
			// alone.
			if(String.IsNullOrEmpty(_LinkedComponentId))
			{
				return;
			}

			var componentObj = ThemesJson.GetComponentById(themeId, skinId, _LinkedComponentId);
			if(componentObj == null)
			{
				return;
			}

			var shadow = gameObject.GetComponent<Shadow>();
			// Each shadow setting changes only when the theme marks it as skinned and this text
			// has not overridden it.
			if(shadow != null)
			{
				// Enabled.
				if(!_OverrideSkinShadowEnabled && componentObj.SkinShadowEnabled)
				{
					shadow.enabled = componentObj.ShadowEnabled;
				}

				// Color.
				if(!_OverrideSkinShadowColor && componentObj.SkinShadowColor)
				{
					shadow.effectColor = componentObj.ShadowColor;
				}

				// Distance.
				if(!_OverrideSkinShadowDistance && componentObj.SkinShadowDistance)
				{
					shadow.effectDistance = componentObj.ShadowDistance;
				}

				// Use Graphic Alpha.
				if(!_OverrideSkinShadowUseGraphicAlpha && componentObj.SkinShadowUseGraphicAlpha)
				{
					shadow.useGraphicAlpha = componentObj.ShadowUseGraphicAlpha;
				}
			}
		}

		/// <summary>
		/// Overriding so that we can skin the non localized text.
		/// </summary>
		/// <param name="linkedComponentObj">Linked component object.</param>
		protected override void SkinFont (ThemesJson.ThemeComponentObj linkedComponentObj)
		{
			base.SkinFont (linkedComponentObj);

			// The font may have changed to or from the capital-only typeface, so the stored
			// text is run through again to reapply capitalisation.
			SetLocalizedText (m_Text);
		}
	}
}
