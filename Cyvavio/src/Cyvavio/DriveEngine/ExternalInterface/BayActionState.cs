namespace Cyvavio.DriveEngine.ExternalInterface
{
	/// <summary>
	/// Different event state for the bay
	/// </summary>
	public enum BayActionState : byte
	{
		/// <summary>
		/// Ready is zero, so an unset bay state counts as ready, not disabled.
		/// </summary>
		BayActionStateReady    = 0x00,
		BayActionStateDisabled = 0x01,
	}
}
