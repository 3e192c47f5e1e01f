/*
 * Declares the two kinds of attribute relationship, Flexible and Rigid.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions
{
    public enum AttributeRelationshipType
    {
        Flexible,
        Rigid
    }
}
