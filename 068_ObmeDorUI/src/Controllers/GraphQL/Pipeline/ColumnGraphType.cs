/*
 * Maps a relational column to a GraphQL object named Column with two string fields: Id from the
 * column's id value and Name from its display name. Each field is declared as "default" and then
 * renamed.
 */
using GraphQL.Types;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.GraphQL.Pipeline
{
    public class ColumnGraphType : ObjectGraphType<IColumn>
    {
        public ColumnGraphType()
        {
            Name = "Column";
            Description = "Column fields";
            
            Field<StringGraphType, string>("default")
                .Name("Id")
                .Resolve(c => c.Source.Id.Value);
                
            Field<StringGraphType, string>("default")
                .Name("Name")
                .Resolve(c => c.Source.Name.Display.Value)
                .Description("Display name");
        }
    }
}
