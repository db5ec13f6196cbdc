/*
 * A list cell for one chapter that exposes its UI parts to the binding. It shows the star count as
 * "earned/total", loads the chapter artwork and lock state, and links its button to a
 * dynamic-download content pack.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Core.UI;

public class ChapterSelectCell : ListViewCell 
{
    public OverdriveButton CellButton;
    public Text ChapterSelectLabel;
    public Text StarsCount;
    public OverdriveImage Characters;
    public OverdriveImage LockImage;
    public OverdriveImage TutorialGlow;
    public OverdriveImage ChapterColor;
    public GameObject StarImage;
    public GameObject StaticBackground;

	public void SetStars( int earned, int total)
	{
		StarsCount.text = earned.ToString() + "/" + total.ToString(); ;
	}

	public void SetImage(string key, bool enabled)
	{
		// A key "c1" loads "Chapters/ui_tournament_c1_standard". The lock icon is shown only when
		// the chapter is not enabled.
		string fullKey = "ui_tournament_" + key + "_standard";
		Characters.SetSpriteFromKey("Chapters/" + fullKey);
		LockImage.gameObject.SetActive(!enabled);
	}

	/// <summary>
	/// Does nothing when the cell has no download override component. Otherwise the manifest maps
	/// the chapter index to the project index the button depends on.
	/// </summary>
	public void SetRamsProjectDependency(int index)		
	{
		DynamicDownloadManifestScriptableObject ddManifest = DynamicDownloadManifestScriptableObject.Instance;
		CyvavioButtonEventOverride_DynamicDownload ddCyvavioButtonEventOverride = GetComponent<CyvavioButtonEventOverride_DynamicDownload>();
		if(ddCyvavioButtonEventOverride != null)
		{
			int ramsProjectIndex = ddManifest.GetProjectIndexFromChapterIndex(index);
			ddCyvavioButtonEventOverride.SetContentPackDependancyByIndex(ramsProjectIndex);
		}
	}
}
