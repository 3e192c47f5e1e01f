/*
 * A TypedString wrapper whose own type keeps database column names apart from domain column names.
 */
using Pelvazo.Primitives;

namespace Pelvazo.DataSource.SageX3.Api
{
    public class DatabaseColumnName 
        : TypedString
    {
        public DatabaseColumnName(string value)
            : base(value)
        {
        }
    }
}
