/*
 * Declares an internal contract with a settable string identifier and a method returning a prefab
 * name.
 */
using UnityEngine.UI;
using Object = System.Object;

namespace Cyvavio.Core.UI.Navigation {
	internal interface INavigable {
		string Identifier { get; set; }
		string GetPrefabName();
	}
}
