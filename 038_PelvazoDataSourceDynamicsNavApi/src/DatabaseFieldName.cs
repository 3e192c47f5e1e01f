/*
 * Typed string for a field name as it is written in the database.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public class DatabaseFieldName : Pelvazo.Primitives.TypedString
    {
        public DatabaseFieldName(string value) : base(value) { }
    }
}
