using System.Collections.Generic;

namespace Cyvavio.UI
{
  /// <summary>
  /// One screen of a storyboard: its identifier, the prefab it is made from, its segues and how
  /// the navigation bar looks while it is shown.
  /// </summary>
  public class StoryboardNode
  {
    public string Identifier { get; private set; }
    public string PrefabName { get; private set; }
    public bool NavigationBarHidden;
    public bool NavigationBarBackButtonHidden;
    /// <summary>The segue performed when the navigation bar's back button is pressed.</summary>
    public string UnwindSegueIdentifier;

    private readonly Dictionary<string, StoryboardSegueDescription> _SegueDescriptions = new Dictionary<string, StoryboardSegueDescription>();

    public StoryboardNode(string identifier, string prefabName)
    {
      Identifier = identifier;
      PrefabName = prefabName;
    }

    public void AddSegueDescription(StoryboardSegueDescription description)
    {
      _SegueDescriptions[description.Identifier] = description;
    }

    public StoryboardSegueDescription GetSegueDescription(string identifier)
    {
      StoryboardSegueDescription description;
      _SegueDescriptions.TryGetValue(identifier, out description);
      return description;
    }

    public IEnumerable<StoryboardSegueDescription> SegueDescriptions { get { return _SegueDescriptions.Values; } }
  }
}
