/*
 * Approval states for a content version, each with a fixed explicit number; Testing and Approved
 * are the only members.
 */
namespace GalveDor.Core.ContentModels.V1
{
    public enum ContentVersionApprovalStatus
    {
        Testing = 802370000,
        Approved = 802370002,
    }
}
