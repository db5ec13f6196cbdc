/*
 * Data source with a per-vehicle-model bundle of item and upgrade lists; each enable signals
 * DataDidUpdate so listeners refresh.
 */
using Cyvavio.UI;
using System.Collections.Generic;
using Cyvavio.Core.UI;

public class DiscoverItemsByVehicleTypeDataSource_PrototypeCampaign : DataSource {
	public struct DiscoverItemTypeBundle
	{
		public byte VehicleModelId;
		public List<GameItem> ItemList;
		public List<GameUpgradeGen2> UpgradeList;
		
		/// <summary>
		/// Both lists start empty, not null.
		/// </summary>
		public DiscoverItemTypeBundle(byte modelId)
		{
			VehicleModelId = modelId;
			ItemList = new List<GameItem>();
			UpgradeList = new List<GameUpgradeGen2>();
		}
	}

	protected override void Awake() {
		base.Awake();
	}

	protected override void OnEnable() {
		base.OnEnable();
		DataDidUpdate();
	}

	protected override void OnDisable() {
		base.OnDisable();
	}
}
