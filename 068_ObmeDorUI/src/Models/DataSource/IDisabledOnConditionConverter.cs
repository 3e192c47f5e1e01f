/*
 * Converts a data source API disabled-on condition into its view model.
 */
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace ObmeDor.UI.Models.DataSource
{
    public interface IDisabledOnConditionConverter
    {
        DisabledOnExpressionViewModel Convert(IDisabledOnCondition expression);
    }
}
