/*
 * Gives byte-sized update progress. The fetch and commit steps each pair with a Failed value, and
 * NotInProgress is 0.
 */
namespace Cyvavio.DriveEngine.AssetService
{
	public enum RamsProjectUpdateStatus : byte 
	{
		NotInProgress = 0,
		FetchingManifest = 1,
		FailedFetchingManifest = 2,
		ManifestUnchanged = 3,
		PendingManifest = 4,
		FetchingAssets = 5,
		FailedFetchingAssets = 6,
		PendingCommit = 7,
		FailedCommittingManifest = 8,
		CommittedManifest = 9,
	}
}
