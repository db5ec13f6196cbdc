namespace Cyvavio.DriveEngine.ExternalInterface
{
	/// <summary>
	/// Different actions that the bay can expect
	/// </summary>
	public enum BayAction : byte
	{
		/// <summary>
		/// The values are explicit hex bytes. Start and Stop, Right and Left, and Down and Up sit
		/// as adjacent pairs.
		/// </summary>
		BayActionItemStart           = 0x00,
		BayActionItemStop            = 0x01,
		BayActionSwitchItemRight     = 0x02,
		BayActionSwitchItemLeft      = 0x03,
		BayActionButtonDown          = 0x04,
		BayActionButtonUp            = 0x05,
	}
}
