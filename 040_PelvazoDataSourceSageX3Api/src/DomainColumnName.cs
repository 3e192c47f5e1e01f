/*
 * A TypedString wrapper that gives domain column names their own type.
 */
using Pelvazo.Primitives;

namespace Pelvazo.DataSource.SageX3.Api
{
    public class DomainColumnName 
        : TypedString
    {
        public DomainColumnName(string value)
            : base(value)
        {
        }
    }
}
