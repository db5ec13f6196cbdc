/*
 * Byte-backed enums for experiment activation mode and assignment status. Neither sets explicit
 * values, so manual and Invalid are the zero defaults.
 */
namespace Cyvavio.Util.CyvavioLab
{
    /** Standalone Message objects.*/
    public enum ActivationMode : byte
    {
        manual,
        automatic
    }

    public enum AssignmentStatus : byte
    {
        Invalid,
        ExperimentNotFound,
        VariantNotFound,
        ExperimentNotRunning,
        AudienceMismatch,
        Unassigned,
        Assigned,
        OverrideAssigned,
        ForceAssigned
    }
}
