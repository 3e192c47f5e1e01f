/*
 * Typed string for a table name as it is written in the database.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public class DatabaseTableName : Pelvazo.Primitives.TypedString
    {
        public DatabaseTableName(string value) : base(value) { }
    }
}
