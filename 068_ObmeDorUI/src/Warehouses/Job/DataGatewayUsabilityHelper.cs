/*
 * Answers two gateway questions for a data source: whether to show the gateway choice and whether
 * to assign a gateway. Showing is decided from the package's latest metadata. Non-cloud packages
 * always show it, and cloud packages show it only when some setting is a file setting, which a
 * visitor detects. Any failure while loading or checking the metadata falls back to showing it.
 * Assigning is refused for sources that hold a stored file and is otherwise left to the injected
 * judge.
 */
using ObmeDor.UI.Controllers.Helper;
using Autofac.AttributeExtensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Warehouses.Job;

/// <summary>
/// Autofac registers a single shared instance under the interface, so the class keeps no per-call
/// state beyond the injected services.
/// </summary>
[SingleInstance(As = [typeof(IDataGatewayUsabilityHelper)])]
public class DataGatewayUsabilityHelper(
    ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
    IShouldUseDataGatewayJudge shouldUseDataGatewayJudge) : IDataGatewayUsabilityHelper
{
    private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider =
        dataSourceMetadataProvider;

    private readonly IShouldUseDataGatewayJudge _shouldUseDataGatewayJudge = shouldUseDataGatewayJudge;

    public async Task<bool> ShouldDisplayGateway(DataSourceResourceProperties ds,
        CancellationToken cancellationToken)
    {
        DataSourcePackageId packageId = new DataSourcePackageId(ds.PackageId);
        try
        {
            IDataSourceMetadataModel metadata =
                await GetMetadata(packageId, cancellationToken).ConfigureAwait(false);

            // When the package is not cloud-hosted, the choice is shown regardless of its
            // settings.
            if (!metadata.IsCloud)
                return true;

            // Any stops at the first file setting. A cloud package with no settings at all gets
            // false, which hides the choice.
            return metadata.SettingMetadataDefinitions.AllSettingsMetadata.Any(setting =>
                setting.Accept(new IsFileSetting()));
        }
        catch
        {
            // A bare catch takes every exception, including cancellation of the metadata load, and
            // answers true rather than letting the call fail.
            return true;
        }
    }

    public async Task<bool> ShouldSetGateway(IDataSourceResource ds, CancellationToken cancellationToken)
    {
        // A source with a stored file never gets a gateway, and the judge is not consulted.
        if (ds.StoredFile.HasFile)
            return false;

        // Every other source defers to the judge with the same cancellation token.
        return await _shouldUseDataGatewayJudge.ShouldUseDataGatewayAsync(ds, cancellationToken);
    }

    private Task<IDataSourceMetadataModel> GetMetadata(DataSourcePackageId packageId,
        CancellationToken cancellationToken) =>
        _dataSourceMetadataProvider.GetMetadataAsync(packageId, cancellationToken);


    /// <summary>
    /// Maps each kind of setting metadata to whether it is a file setting. Only the file overload
    /// returns true, so adding a new file-like kind means changing its overload here.
    /// </summary>
    private class IsFileSetting : IDataSourceSettingMetadataVisitor<bool>
    {
        public bool Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
            => true;

        public bool Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
            => false;

        public bool Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
            => false;

        public bool Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
            => false;

        public bool Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
            => false;

        public bool Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
            => false;

        public bool Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
            => false;

        public bool Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
            => false;

        public bool Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
            => false;

        public bool Visit(
            IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
            => false;

        public bool Visit(
            IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
            => false;

        public bool Visit(
            IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
            => false;

        public bool Visit(
            IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata)
            => false;
    }
}
