/*
 * Expression holding a constant that is exactly one of long, string or bool.
 */
using OneOf;

namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class Literal : IDisabledOnExpression
    {
        public OneOf<long, string, bool> Value { get; set; }
    }
}
