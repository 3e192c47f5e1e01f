/*
 * Lets a PelvazoDBDataContext build a ParameterizedQuery<T> from query text, passing both straight
 * to its constructor.
 */
namespace GarmeFen.Core.Persistence.Sql
{
    public static class PelvazoDBDataContextExtensions
    {
        public static ParameterizedQuery<T> CreateQuery<T>(this PelvazoDBDataContext context, string queryText)
        {
            return new ParameterizedQuery<T>(context, queryText);
        }
    }
}
