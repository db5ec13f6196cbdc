/*
 * Feeds the scenario name list to a list UI. Counts and items are read straight from
 * ScenarioService.ScenarioNames, and RefreshData asks the service to rebuild that list.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class ScenarioDataSource : DataSource {

	private static ScenarioDataSource current;

	public ScenarioDataSource() {
	}

	protected override void OnLoad()
	{
		base.OnLoad();

		DAS.Debug("ScenarioDataSource", "OnLoad");
		// A single handler, never added twice, forwards updates to the most recently loaded source.
		current = this;
		ScenarioService.ScenarioListUpdated -= ForwardUpdate;
		ScenarioService.ScenarioListUpdated += ForwardUpdate;
	}

	private static void ForwardUpdate()
	{
		if (current != null) current.DataDidUpdate();
	}

	public void RefreshData()
	{
		DAS.Debug("ScenarioDataSource", "RefreshData");
		ScenarioService.RefreshScenarioList();
	}

	/// <summary>
	/// The section argument is ignored, so every section reports the whole list.
	/// </summary>
	public override uint NumberOfItems(uint section)
	{
		return (uint)ScenarioService.ScenarioNames.Length;
	}

	public override object ObjectAtIndexPath(Cyvavio.UI.IndexPath indexPath)
	{
		return ScenarioService.ScenarioNames[indexPath.Item];
	}
}
