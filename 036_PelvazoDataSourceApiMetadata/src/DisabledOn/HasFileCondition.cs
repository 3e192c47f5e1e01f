/*
 * Node with no data; only its type matters to Match.
 */
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class HasFileCondition : IDisabledOnCondition, IDisabledOnExpression
    { }
}
