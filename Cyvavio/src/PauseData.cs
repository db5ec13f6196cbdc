/*
 * Carries one pause event: the owner and originator player ids, whether resuming is allowed, and
 * the pause state; ToString prints all four.
 */
using Cyvavio.DriveEngine.ExternalInterface;

public class PauseData
{
    //Events data
    public uint ownerId;
    public uint originatorId;
    public bool canResume;
    public GamePauseState pauseState;

    public PauseData()
    {

    }

    public override string ToString()
    {
        return string.Format("[PauseData] OwnerId: {0} OriginatorId: {1} CanResume: {2} PauseState: {3}"
            , ownerId, originatorId, canResume, pauseState.ToString());
    }
}
//EndofFile
