/*
 * Serializes setting overrides into the same DTO collection shape used for full setting
 * collections. Each setting is mapped with DataSourceSettingToDtoVisitor and the version is
 * written as a string. No method here turns a DTO back into overrides.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Dto = Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource.Settings;

[SingleInstance(As = new[] { typeof(IDataSourceSettingsOverridesConverter) })]
public class DataSourceSettingsOverridesConverter : IDataSourceSettingsOverridesConverter
{
    // A new visitor is built for every setting; it holds no state, so the output matches that of
    // one shared instance.
    public  Dto.DataSourceSettingCollection ToSerializationModel( IDataSourceSettingOverrides settings ) => new()
                                                                                                       {
                                                                                                           Settings = settings.Settings
                                                                                                                              .Select( s => s.Accept( new DataSourceSettingToDtoVisitor() ) ).ToList(),
                                                                                                           Version = settings.Version.ToString()
                                                                                                       };
}
