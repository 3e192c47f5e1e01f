/*
 * Typed string for a table name before conversion to database form.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public class DomainTableName : Pelvazo.Primitives.TypedString
    {
        public DomainTableName(string value) : base(value) { }
    }
}
