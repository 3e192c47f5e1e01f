/*
 * Builds the analytics overrides for one data source attribute. It starts from the defaults for
 * the attribute's column name and replaces the display type, enabled flag, name column, ordering
 * and extra key columns with the source attribute's values. One shared instance is registered for
 * its interface.
 */
using ObmeDor.UI.DataSource;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using Pelvazo.Text;

// ReSharper disable once CheckNamespace
namespace ObmeDor.UI
{
    [SingleInstance(As = new[] { typeof(IAttributeAnalyticsOverridesGenerator) })]
    // ReSharper disable once UnusedType.Global
    internal class AttributeAnalyticsOverridesGenerator : IAttributeAnalyticsOverridesGenerator
    {
        public AttributeAnalyticsOverrides Create(ObmeDor.DataSource.Analytics.SourceAttribute sourceAttribute)
        {
            return AttributeAnalyticsOverrides.CreateDefault(sourceAttribute.ColumnName) with
            {
                AttributeDisplayType = sourceAttribute.DisplayType.ConvertByName<AttributeDisplayType>(),
                Enabled = sourceAttribute.Enabled,
                NameColumn = sourceAttribute.NameColumn,
                OrderBy = sourceAttribute.OrderByName ? OrderBy.Name : OrderBy.Key,
                AdditionalKeyColumns = sourceAttribute.AdditionalKeyColumns.ToList()
            };
        }
    }
}
