/*
 * An immutable pair of a foreign key table name and a link expression. Both are kept as raw
 * strings and nothing here checks them.
 */
namespace Pelvazo.DataSource.SageX3.Api.Dto
{
    public class TableLink
    {
        public TableLink(string foreignKeyTable, string linkExpression)
        {
            ForeignKeyTable = foreignKeyTable;
            LinkExpression = linkExpression;
        }

        public string ForeignKeyTable { get; }
        
        public string LinkExpression { get; }
    }
}
