/*
 * Builds an identifier-to-object map from the storyboard graph JSON in passes. It creates views
 * from the prefab list, then storyboards, then wires each storyboard's nodes and edges, then sets
 * the pushable and modal flags. Since every object exists before wiring starts, nodes and edges
 * may name objects listed later. Unknown names are skipped silently, and every object holds the
 * returned map as its NavigationMap.
 */
using System.Linq;
using System.Collections.Generic;

namespace Cyvavio.Core.UI.Navigation {
	public static class NavigationDataLoader {

		public static Dictionary<string, NavigationObject> LoadFromJSON(string jsonContent) {
			Dictionary<string, NavigationObject> navigationMap = new Dictionary<string, NavigationObject>();
		
			StoryboardGraphJsonObj jsonObject = StoryboardGraphJsonObj.Create(jsonContent);
			
			// Create views from Prefabs
			foreach(StoryboardGraphJsonObj.PrefabMapJsonObj pmObj in jsonObject.prefabs) {
				NavigationView view = new NavigationView();
		        view.Identifier = pmObj.identifier;
		        view.PrefabName = pmObj.prefab;
				view.NavigationMap = navigationMap;
				InsertIntoNavigationMap(navigationMap, view);
			}
			
			// Create storyboards
			foreach(StoryboardGraphJsonObj.StoryBoardJsonObj sbObj in jsonObject.storyboards) {
				NavigationStoryboard board = new NavigationStoryboard();
		        board.Identifier = sbObj.identifier;
		        board.Initial = sbObj.initial;
				board.NavigationMap = navigationMap;
				InsertIntoNavigationMap(navigationMap, board);
			}
			
			// Once objects are created, wire up
			foreach(StoryboardGraphJsonObj.StoryBoardJsonObj sbObj in jsonObject.storyboards) {
				// An identifier already taken by a view leaves a non-storyboard here, and that
				// storyboard's nodes and edges are skipped.
				NavigationStoryboard src = navigationMap[sbObj.identifier] as NavigationStoryboard;
				if (src == null) {
					continue;
				}

				// Reset node list
				src.Nodes.Clear();
				
				// Add nodes to the storyboard
				foreach(string nodeName in sbObj.nodes) {
					if (navigationMap.ContainsKey(nodeName)) {
						src.Nodes.Add(navigationMap[nodeName]);	
					}
				}
				
				// Wire up node edges
				foreach (StoryboardGraphJsonObj.NodeEdgeJsonObj edge in sbObj.edges) {
					bool hasSrc = navigationMap.ContainsKey(edge.src);
					bool hasDst = navigationMap.ContainsKey(edge.dest);
					// Only views keep edges: an edge from a storyboard, or naming an unknown
					// object, is dropped.
					if (hasSrc && hasDst && navigationMap[edge.src] is NavigationView) {
						((NavigationView)navigationMap[edge.src]).Neighbors.Add(navigationMap[edge.dest]);
					}
				}
			}
			
			// Mark nav objects that can be pushed
			foreach(string pushableName in jsonObject.pushable) {
				if (navigationMap.ContainsKey(pushableName)) {
					navigationMap[pushableName].IsPushable = true;
				}
			}
			
			// Mark nav objects that are modal
			foreach(string modalName in jsonObject.modals) {
				if (navigationMap.ContainsKey(modalName)) {
					navigationMap[modalName].IsModal = true;
				}
			}

			return navigationMap;
		}

		/// <summary>
		/// On a duplicate identifier the first object inserted stays, so a view wins over a
		/// storyboard of the same name.
		/// </summary>
		static void InsertIntoNavigationMap(Dictionary<string, NavigationObject> map, NavigationObject navigationObject) {
			if (map.ContainsKey(navigationObject.Identifier)) {
				return;
			}
			map.Add(navigationObject.Identifier, navigationObject);
		}
	}
}
