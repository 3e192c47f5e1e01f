/*
 * Converts setting overrides into the same DTO collection shape used for full setting collections.
 * Each setting is mapped through a fresh DataSourceSettingToDtoVisitor, and Version is written as
 * text. Only the outgoing direction exists here.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    [SingleInstance( As = new[] { typeof(IDataSourceSettingsOverridesConverter) })]
    public class DataSourceSettingsOverridesConverter : IDataSourceSettingsOverridesConverter
    {
        public Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection ToSerializationModel(IDataSourceSettingOverrides settings)
            => new()
            {
                Settings = settings.Settings
                    .Select(s => s.Accept(new DataSourceSettingToDtoVisitor()))
                    .ToList(),
                Version = settings.Version.ToString(),
            };
    }
}
