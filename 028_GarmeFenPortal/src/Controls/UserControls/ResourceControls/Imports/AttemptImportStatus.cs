/*
 * Outcome of an import attempt, with explicit values 0 through 4.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public enum AttemptImportStatus
    {
        Complete = 0,
        Success = 1,
        Conflict = 2,
        Warning = 3,
        Error = 4
    }
}
