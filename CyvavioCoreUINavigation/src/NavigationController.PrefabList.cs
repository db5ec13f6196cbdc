namespace Cyvavio.Core.UI.Navigation
{
  using UnityEngine;

  /// <summary>The screens a navigation controller's prefab lists for its stack, made by their index.</summary>
  public partial class NavigationController
  {
    [SerializeField]
    private GameObject[] _StackPrefabList = new GameObject[0];

    /// <summary>A new instance of the listed prefab at index, as its view controller; null (logged) when there is none.</summary>
    public ViewController PrefabInstanceAtStackPrefabListIndex(int index)
    {
      if (index < 0 || index >= _StackPrefabList.Length || _StackPrefabList[index] == null)
      {
        Debug.LogError("NavigationController.PrefabInstanceAtStackPrefabListIndex: " + name + " lists no prefab at " + index);
        return null;
      }
      GameObject instance = Instantiate(_StackPrefabList[index]);
      return instance.GetComponent<ViewController>();
    }
  }
}
