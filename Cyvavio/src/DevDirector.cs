/*
 * Registers each transition's destination view controller with the scene context's NewGuyDev and
 * unregisters the source.
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;
using Cyvavio.MatchService;
using Cyvavio.Util;

public class DevDirector : IGameDirector
{
	public DevDirector()
	{
	}
	
	/*
	 * IGameDirector Methods
	 */
	public void Initialize()
	{
		GameManager.NavigationController.OnTransitionStarted += HandleTransitionStarted;
	}
	
	public void HandleTransitionStarted(ViewController src, ViewController dest, NavigationDirection dir)
	{
		SceneDirector.Instance.Context.NewGuyDev.Register(dest);
		// A null source is skipped, so only the destination is registered then.
		if(src != null)
		{
			SceneDirector.Instance.Context.NewGuyDev.Unregister(src);
		}
	}
}
