namespace Cyvavio.AudioMetaData.GameState
{
	/// <summary>
	/// GenericState GameState
	/// </summary>
	public enum GenericState : uint
	{
		/// <summary>
		/// Id: 0
		/// </summary>
		Invalid = 0U,
	}
}
