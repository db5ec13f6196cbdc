using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class ScenarioDataSource : DataSource {

	public ScenarioDataSource() {
	}

	protected override void OnLoad()
	{
		base.OnLoad();

		DAS.Debug("ScenarioDataSource", "OnLoad");
		// A handler is added on every load and never removed. Repeated loads therefore report each
		// update more than once.
		ScenarioService.ScenarioListUpdated += () => this.DataDidUpdate();
	}

	public void RefreshData()
	{
		DAS.Debug("ScenarioDataSource", "RefreshData");
		ScenarioService.RefreshScenarioList();
	}

	public override uint NumberOfItems(uint section)
	{
		return (uint)ScenarioService.ScenarioNames.Length;
	}

	public override object ObjectAtIndexPath(Cyvavio.UI.IndexPath indexPath)
	{
		// The index is not range-checked, so it must be below NumberOfItems.
		return ScenarioService.ScenarioNames[indexPath.Item];
	}
}
