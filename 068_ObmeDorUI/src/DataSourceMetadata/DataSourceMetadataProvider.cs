/*
 * Loads a data source package's metadata model. It asks the package provider for the installed
 * package folder, reads metadata.json from that folder and passes the text to a deserializer chain
 * that the constructor wires up by hand. The class is registered as a single instance, so every
 * call shares one deserializer.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSourceMetadata;

[SingleInstance(As = new[] { typeof(IUncachedDataSourceMetadataProvider) })]
public class DataSourceMetadataProvider : IUncachedDataSourceMetadataProvider
{
    private readonly IDataSourceMetadataDeserializer _dataSourceMetadataDeserializer;
    private readonly IDataSourcePackageProvider _dataSourcePackageProvider;
    private readonly Serilog.ILogger _logger;

    public DataSourceMetadataProvider(IDataSourcePackageProvider dataSourcePackageProvider, Serilog.ILogger logger)
    {
        _dataSourcePackageProvider = dataSourcePackageProvider;
        _logger = logger;
        // The deserializer graph is built directly rather than resolved from the container. The
        // settings builder and the metadata builder each get their own DisabledOnConditionParser
        // instance.
        _dataSourceMetadataDeserializer =
            new DataSourceMetadataDeserializer(
                new MDataSourceMetadataModelDeserializer(),
                new DataSourceMetadataBuilder(
                    new DataSourceSettingsMetadataBuilder(
                        new DisabledOnConditionParser(new DisabledOnParser(), new DisabledOnTokenizer()),
                        new SettingValueConverter(),
                        new CompanySettingsGenerator()),
                    new DisabledOnConditionParser(new DisabledOnParser(), new DisabledOnTokenizer())));
    }

    private static string MetadataFileName => "metadata.json";

    public async Task<IDataSourceMetadataModel> GetMetadata(DataSourcePackageName package,
        CancellationToken cancellationToken)
    {
        var installedPackagePaths = await _dataSourcePackageProvider.GetInstalledMetadataPackage(package, cancellationToken)
            .ConfigureAwait(false);

        // The file is read outside the try, so a missing file or an IO error reaches the caller
        // unwrapped instead of as FailedToBuildMetadataModelException.
        var modelString = File.ReadAllText(Path.Combine(installedPackagePaths, MetadataFileName!));

        try
        {
            _logger.Debug("Building metadata for {DataSourcePackageId}", package.Id);
            return _dataSourceMetadataDeserializer.Deserialize(modelString);
        }
        catch (Exception e)
        {
            // A deserialization failure is logged with the package id and rethrown wrapped, with
            // the original failure kept as the inner exception.
            _logger.Error(e, "Error parsing metadata for {DataSourcePackageId}", package.Id);
            throw new FailedToBuildMetadataModelException(package.Id, e);
        }
    }
}
