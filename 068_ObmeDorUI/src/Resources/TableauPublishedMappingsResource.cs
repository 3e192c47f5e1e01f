/*
 * JSON-backed resource holding Tableau published mappings; the attribute supplies its type info
 * and the shared serializer instance handles its data.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using ObmeDor.UI.Tableau;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(TableauPublishedMappingsResourceTypeInfo))]
    [Serializable]
    public class TableauPublishedMappingsResource : JsonResource<ITableauPublishedMappings>
    {
        protected override IJsonDataSerializer<ITableauPublishedMappings> JsonDataSerializer => TableauPublishedMappingsJsonDataSerializer.Instance;
    }
}
