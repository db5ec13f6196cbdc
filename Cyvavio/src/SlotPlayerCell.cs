/*
 * Presents one player or commander choice in a list. It exposes the avatar image, name text and
 * select button set in the inspector, and passes a logging suffix to the button. It also switches
 * a dynamic-download button override on or off, depending on whether the shown resource belongs to
 * a known content pack.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using DG.Tweening;

public class SlotPlayerCell : Cyvavio.Core.UI.ListViewCell {
	[SerializeField] private OverdriveImage _PlayerAvatarImage;
	[SerializeField] private OverdriveText _PlayerNameText;
	[SerializeField] private OverdriveButton _SelectButton;

	[SerializeField] private CyvavioButtonEventOverride_DynamicDownload _DynamicDownloadButtonOverride;
	public GameObject TierImage;
	public GameObject LockedImage;
	public GameObject SpinContainer;
	public AvatarPaperDollController AvatarRig;
	public string[] TierSpritesKeys = new string[3];

	public OverdriveImage PlayerAvatarImage { get { return _PlayerAvatarImage; } }
	public OverdriveText PlayerNameText { get { return _PlayerNameText; } }
	public OverdriveButton SelectButton { get { return _SelectButton; } }

	public void DASSuffix( string suffix ) {
		_SelectButton.DASSuffix = suffix;
	}	
	
	/// <summary>
	/// Maps the resource key to a project name, then to a content pack index. The override is
	/// enabled only when both lookups succeed, and disabled on an empty name or an index of -1.
	/// With no override assigned, nothing changes.
	/// </summary>
	public void SetRamsProjectDependency( string commanderResourceKey ) {
		var manifest = DynamicDownloadManifestScriptableObject.Instance;
		if( _DynamicDownloadButtonOverride != null ) {
			var projectName = ResourceCache.sInstance.GetRamsProjectDependancyFromKey( commanderResourceKey );
			if( !string.IsNullOrEmpty( projectName ) ) {
				var contentPackIndex = manifest.GetProjectIndexFromProjectName( projectName );
				if( contentPackIndex != -1 ) {
					_DynamicDownloadButtonOverride.SetContentPackDependancyByIndex( contentPackIndex );
					_DynamicDownloadButtonOverride.enabled = true;
				}
				else {
					_DynamicDownloadButtonOverride.enabled = false;
				}
			}
			else {
				_DynamicDownloadButtonOverride.enabled = false;
			}
		}
	}
}
