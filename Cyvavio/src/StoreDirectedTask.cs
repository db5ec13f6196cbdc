/// <summary>
/// Store steps reported to the directed-task service as the event's data; entering the store is 1,
/// the value StoreHome_ViewController sends for it.
/// </summary>
public enum StoreDirectedTask : ushort
{
  Enter = 1
}
