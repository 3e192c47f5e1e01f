using GraphQL.Types;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.GraphQL
{
    /// <summary>
    /// One column of a merge (a match or mapped column, or an additional pipeline's mapped column): its id and the
    /// display name it has in the merge.
    /// </summary>
    public class MergeColumnGraphType : ObjectGraphType<(ColumnId, DisplayName)>
    {
        public MergeColumnGraphType()
        {
            Name = "MergeColumn";
            Description = "Merge column fields";

            Field<NonNullGraphType<StringGraphType>, string>("Id")
                .Resolve(c => c.Source.Item1.Value);

            Field<StringGraphType, string>("Name")
                .Description("Display name")
                .Resolve(c => c.Source.Item2?.Value);
        }
    }
}
