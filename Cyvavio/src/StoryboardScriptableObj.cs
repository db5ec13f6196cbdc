/*
 * Holds the storyboard graph in the editor. Its context menu commands load the graph from the
 * data/storyboard JSON resource and save it back, pretty-printed, to storyboard.json under the
 * project's Assets folder.
 */
using System.IO;
using UnityEngine;

public class StoryboardScriptableObj : ScriptableObject
{
	public StoryboardGraphJsonObj Storyboard;

	[ContextMenu("Load")]
	void Load()
	{
		string resPath = "data/storyboard";
		var res = Resources.Load<TextAsset>( resPath );
		string jsonStr = res.text;

		Storyboard = JsonUtility.FromJson<StoryboardGraphJsonObj>( jsonStr );
	}

	[ContextMenu("Save")]
	void Save()
	{
		string jsonStr = JsonUtility.ToJson( Storyboard, true );
		File.WriteAllText( Application.dataPath + "/CyvavioStoryboard/Resources/data/storyboard.json", jsonStr );
	}
}
