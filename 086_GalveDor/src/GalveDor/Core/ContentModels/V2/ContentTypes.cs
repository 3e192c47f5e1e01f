/*
 * Names the SolutionResource content type and defines the V2 approval statuses, whose explicit
 * values match the V1 enum.
 */
namespace GalveDor.Core.ContentModels.V2
{
    public static class ContentTypes
    {
        public const string SolutionResource = "SolutionResource";
    }

    public enum ContentVersionApprovalStatus
    {
        Testing = 802370000,
        Approved = 802370002,
    }
}
