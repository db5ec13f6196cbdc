using System;

namespace BaseStation
{
	public enum TrackPieceType : byte
	{
		/** Invalid track piece */
		Invalid = 0,
		/** The start line is also a track piece by itself. */
		StartFinish,
		/** Single curve, i.e. ends up being N, E, S, or W after transforming */
		SingleCurve,
		/** Enters the multiple curve piece from the North or West */
		EnterMultiCurve,
		/** Exits the multiple curve piece to the South or East */
		ExitMultiCurve,
		/** Start/finish line intersects at the older of jump track piece. Interesting things *may*
		 * happen there too.
		 */
		Jump
	}

}
