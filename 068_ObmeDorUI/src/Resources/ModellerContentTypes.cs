/*
 * Holds content type name constants; const values are copied into callers' compiled code.
 */
namespace ObmeDor.UI.Resources
{
    public static class ModellerContentTypes
    {
        public const string SolutionResource = "SolutionResource";
    }
}
