/*
 * Typed string for a field name before conversion to database form.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public class DomainFieldName : Pelvazo.Primitives.TypedString
    {
        public DomainFieldName(string value) : base(value) { }
    }
}
