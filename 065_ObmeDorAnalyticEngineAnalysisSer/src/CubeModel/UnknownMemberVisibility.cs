/*
 * default(UnknownMemberVisibility) is Visible, the member with value zero.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum UnknownMemberVisibility
    {
        Visible, 
        Hidden
    }
}
