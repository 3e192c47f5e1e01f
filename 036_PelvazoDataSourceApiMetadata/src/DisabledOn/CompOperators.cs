/*
 * Comparison kinds the condition parser reads between two operands.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    internal enum CompOperators
    {
        Equal,NotEqual,In,NotIn
    }
}
