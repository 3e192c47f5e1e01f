/*
 * Where in a query a part sits; Filters is zero and the default.
 */
namespace GarmeFen.Resources.Query.ExpressionTemplates
{
    public enum QueryLocation
    {
        Filters,
        Axis,
        Elsewhere
    }
}
