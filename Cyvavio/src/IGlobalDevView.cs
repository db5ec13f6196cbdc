/// <summary>
/// A full-screen developer view that NewGuyDev opens under its alternate body; NewGuyDev hands
/// itself to the view right after instantiating the prefab.
/// </summary>
public interface IGlobalDevView {
  NewGuyDev NewGuyDev { get; set; }
}
