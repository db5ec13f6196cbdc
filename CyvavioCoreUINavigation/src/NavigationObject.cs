/*
 * Base of each navigation graph node: its identifier, the pushable and modal flags
 * NavigationDataLoader sets, and the shared map; subclasses supply the prefab name.
 */
using System.Collections.Generic;

namespace Cyvavio.Core.UI.Navigation {
	public abstract class NavigationObject : INavigable {
		Dictionary<string, NavigationObject> _NavigationMap;
		string _Identifier;
		bool _IsPushable = false;
		bool _IsModal = false;

		public Dictionary<string, NavigationObject> NavigationMap{ get{ return _NavigationMap; } set{ _NavigationMap = value; } }
		public string Identifier{ get{ return _Identifier; } set{ _Identifier = value; } }
		public bool IsPushable{ get{ return _IsPushable; } set{ _IsPushable = value; } }
		public bool IsModal{ get{ return _IsModal; } set{ _IsModal = value; } }

		public abstract string GetPrefabName();
	}
}
