/*
 * Defines serializable data shapes for a navigation graph that Unity's JsonUtility reads and
 * writes. The graph holds storyboards, each with an identifier, an initial node, node names and
 * directed src-to-dest edges. It also holds lists of pushable and modal identifiers, and maps
 * identifiers to prefab names. Create parses JSON text into this shape, and the MonoBehaviour
 * below builds a sample graph by hand, serializes it and writes it to disk.
 */
using UnityEngine;

[System.Serializable]
public class StoryboardGraphJsonObj
{
  /// <summary>
  /// Without [System.Serializable], JsonUtility skips fields of this type, so the storyboards array
  /// would be left out of the JSON.
  /// </summary>
  [System.Serializable]
  public class StoryBoardJsonObj
  {
    public string identifier;
    public string initial;
    public string[] nodes;
    /// <summary>
    /// Nothing here checks that initial appears in nodes or that edge endpoints are listed nodes;
    /// the sample below keeps both consistent.
    /// </summary>
    public NodeEdgeJsonObj[] edges;
    public StoryBoardJsonObj(string identifierJson, string initialNodeJson, string[] childNodesJson, NodeEdgeJsonObj[] edgesJson)
    {
      identifier = identifierJson;
      initial = initialNodeJson;
      nodes = childNodesJson;
      edges = edgesJson;
    }

  }

  [System.Serializable]
  public class NodeEdgeJsonObj
  {
    public string src;
    public string dest;

    public NodeEdgeJsonObj(string srcJson, string destJson)
    {
      src = srcJson;
      dest = destJson;
    }
  }

  [System.Serializable]
  public class PrefabMapJsonObj
  {
    public string identifier;
    public string prefab;

    public PrefabMapJsonObj(string identifierJson, string prefabJson)
    {
      identifier = identifierJson;
      prefab = prefabJson;
    }
  }

  public StoryboardGraphJsonObj(StoryBoardJsonObj[] storyboardsJson, string[] pushableJson, string[] modalsJson, PrefabMapJsonObj[] prefabsJson)
  {
    storyboards = storyboardsJson;
    pushable = pushableJson;
    modals = modalsJson;
    prefabs = prefabsJson;
  }

  /// <summary>
  /// The public field names are the JSON keys, so renaming one here or in a nested class changes
  /// the format that Create can read.
  /// </summary>
  public StoryBoardJsonObj[] storyboards;
  public string[] pushable;
  public string[] modals;
  public PrefabMapJsonObj[] prefabs;

  public static StoryboardGraphJsonObj Create(string jsonString)
  {
    // JsonUtility fills only public fields of [Serializable] types, and it uses no constructor.
    return JsonUtility.FromJson<StoryboardGraphJsonObj>( jsonString );
  }

}


/// <summary>
/// Editor helper run from the component's context menu.
/// </summary>
public class StoryboardGraphTest : MonoBehaviour
{
  [ContextMenu("TestRead")]
  void TestRead()
  {
  }

  /// <summary>
  /// ContextMenu lists this method in the component's inspector menu, so it runs on demand rather
  /// than from a lifecycle callback.
  /// </summary>
  [ContextMenu("TestWrite")]
  void TestWrite()
  {
    // In the sample, root starts at home, with edges home to joinafriend and home to gameconfig;
    // the gameconfig storyboard chains playmode, gamemodeselect and gamemodedetails.
    StoryboardGraphJsonObj.StoryBoardJsonObj[] writeJson = new StoryboardGraphJsonObj.StoryBoardJsonObj[]{
      new StoryboardGraphJsonObj.StoryBoardJsonObj( "root", "home", new string[]{ "home", "joinafriend", "gameconfig"},
                                                    new StoryboardGraphJsonObj.NodeEdgeJsonObj[]{ new StoryboardGraphJsonObj.NodeEdgeJsonObj( "home", "joinafriend" ),
                                                                                new StoryboardGraphJsonObj.NodeEdgeJsonObj( "home", "gameconfig" ) } ),
      new StoryboardGraphJsonObj.StoryBoardJsonObj( "gameconfig", "playmode", new string[]{ "playmode", "gamemodeselect", "gamemodedetails"},
                                                    new StoryboardGraphJsonObj.NodeEdgeJsonObj[]{ new StoryboardGraphJsonObj.NodeEdgeJsonObj( "playmode", "gamemodeselect" ),
                                                                                                  new StoryboardGraphJsonObj.NodeEdgeJsonObj( "gamemodeselect", "gamemodedetails" ) } ),
      new StoryboardGraphJsonObj.StoryBoardJsonObj( "garage", "garagehome", new string[]{ "garagehome", "trucks", "equip"},
                                                    new StoryboardGraphJsonObj.NodeEdgeJsonObj[]{ new StoryboardGraphJsonObj.NodeEdgeJsonObj( "garagehome", "trucks" ),
                                                                                                  new StoryboardGraphJsonObj.NodeEdgeJsonObj( "garagehome", "equip" ) } ),
    };

    // Only home gets a prefab mapping, so the other sample identifiers have no prefab entry.
    StoryboardGraphJsonObj.PrefabMapJsonObj[] prefabMapJson = new StoryboardGraphJsonObj.PrefabMapJsonObj[]{
      new StoryboardGraphJsonObj.PrefabMapJsonObj("home", "Home_VC_OD")
    };

    // The arguments run storyboards, pushable, modals, prefabs; the empty modals array is still
    // written as an empty JSON array.
    StoryboardGraphJsonObj test = new StoryboardGraphJsonObj( 
      writeJson, 
      new string[]{ "garage", "profile" }, 
      new string[]{ },
      prefabMapJson
      );

    // The true argument writes indented JSON.
    string json = JsonUtility.ToJson(test, true);

    // The file is written inside the project's Assets folder, and any earlier copy is overwritten.
    System.IO.File.WriteAllText(Application.dataPath + "/example.json", json);    
  }

}
