/// <summary>
/// UI events that list view cells report when the player selects them (LVC: list view cell); each
/// goes to the log with the cell's name.
/// </summary>
public class EventManager
{
  private static EventManager _Instance;

  public static EventManager Instance
  {
    get
    {
      if (_Instance == null)
      {
        _Instance = new EventManager();
      }
      return _Instance;
    }
  }

  public void LVC_IsSelected(string cellName)
  {
    DAS.Debug("EventManager.LVC_IsSelected", cellName);
  }
}
