/*
 * Carries credentials over when a data source resource is restored: password settings from the
 * current resource, plus the username settings their package metadata links to, are written into
 * the restored state. Metadata is fetched for the latest package name of the current package id.
 * This happens only when the current resource has at least one password setting.
 */
using ObmeDor.Core.Source;
using Pelvazo.Collections;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.Model;
namespace ObmeDor.UI.Resources;

[ImplementationFor(typeof(DataSourceResource))]
public class DataSourceResourceNonRestoredDataCopier : TypedNonRestoredResourceDataCopier<DataSourceResource>
{
  private readonly IDataSourcePackageNameProvider _packageNameProvider;
  private readonly IDataSourceMetadataProvider _metadataProvider;

  public DataSourceResourceNonRestoredDataCopier(IDataSourcePackageNameProvider packageNameProvider, IDataSourceMetadataProvider metadataProvider)
  {
    _packageNameProvider = packageNameProvider;
    _metadataProvider = metadataProvider;
  }

  protected override async Task CopyNonRestoredData(DataSourceResource current, DataSourceResource restored, CancellationToken cancellationToken)
  {
    List<IDataSourcePasswordSetting> existingPasswords = GetPasswordSettings(current);

    // With no passwords there is nothing to copy, so the package name and metadata lookups are
    // skipped.
    if (existingPasswords.None())
    {
      return;
    }

    var dataSourcePackageName = await _packageNameProvider.GetLatest(current.Data.PackageId, cancellationToken).ConfigureAwait(false);
    var metadata = await _metadataProvider.GetMetadata(dataSourcePackageName, cancellationToken);

    var linkedUsernameSettings = GetLinkedUsernameSettings(metadata, current.Data.Settings);

    // Passwords are written before the linked usernames.
    foreach (var setting in existingPasswords)
    {
      restored.Data.UpdateSetting(setting);
    }

    foreach (var setting in linkedUsernameSettings)
    {
      restored.Data.UpdateSetting(setting);
    }
  }

  private static List<IDataSourcePasswordSetting> GetPasswordSettings(DataSourceResource from) => from.Data.Settings.Settings.OfType<IDataSourcePasswordSetting>().ToList();

  /// <summary>
  /// For each password setting definition with a linked username key, takes the current resource's
  /// setting under that key; keys with no setting are dropped. The cast throws InvalidCastException
  /// if a found setting is not a string setting.
  /// </summary>
  private static List<IDataSourceStringSetting> GetLinkedUsernameSettings(IDataSourceMetadataModel metadata, IDataSourceSettingCollection settingCollection) =>
    metadata.SettingMetadataDefinitions.AllSettingsMetadata.OfType<IPasswordDataSourceSettingMetadata>()
      .Select(m => m.LinkedUserNameSettingKey)
      .NotNull()
      .Select(settingCollection.GetSetting)
      .NotNull()
      .Cast<IDataSourceStringSetting>()
      .ToList();
}
