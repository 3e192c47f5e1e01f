/*
 * Serves data source icons to the web content pipeline for paths of the form
 * DataSourceIcon/<package id>. It resolves the installed package folder and the package's latest
 * metadata, joins the metadata's icon path onto that folder and loads the file from disk. If any
 * of that throws, it returns a generic icon embedded in this assembly. ContentPath builds the
 * matching path for a package id.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Content;

namespace ObmeDor.UI.DataSource;

[InstancePerDependency(As = new[] { typeof(IAsyncContentProvider) })]
public class DataSourceIconContentProvider : IAsyncContentProvider
{
    private readonly IFileContentLoader _fileContentLoader;
    private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
    private readonly ILatestDataSourcePackageProvider _dataSourcePackageProvider;

    private const string DataSourcePrefix = "DataSourceIcon";

    public DataSourceIconContentProvider(IFileContentLoader fileContentLoader, 
        ILatestDataSourceMetadataProvider dataSourceMetadataProvider, 
        ILatestDataSourcePackageProvider dataSourcePackageProvider)
    {
        _fileContentLoader = fileContentLoader;
        _dataSourceMetadataProvider = dataSourceMetadataProvider;
        _dataSourcePackageProvider = dataSourcePackageProvider;
    }

    public static ContentPath ContentPath(DataSourcePackageId dataSourcePackageId)
    {
        return new ContentPath(DataSourcePrefix, (string)dataSourcePackageId);
    }

    public async Task<FileContent?> Content(string path)
    {
        // RemoveEmptyEntries drops leading, trailing and doubled slashes, so
        // "/DataSourceIcon/abc/" splits to ["DataSourceIcon", "abc"] and is accepted, while
        // "DataSourceIcon/a/b" gives three parts and returns null; the prefix check is ordinal and
        // case-sensitive.
        var splittedPath = path.Split(new[] {"/"}, StringSplitOptions.RemoveEmptyEntries);
        if (splittedPath.Length != 2 || !splittedPath.First().Equals(DataSourcePrefix))
        {
            return null;
        }

        var packageId = new DataSourcePackageId(splittedPath[1]);
        // Both lookups use CancellationToken.None since Content receives no token to pass on.
        try
        {
            var packagePath = await _dataSourcePackageProvider.GetInstalledMetadataPackage(packageId, CancellationToken.None).ConfigureAwait(false);
            var metadata = await _dataSourceMetadataProvider.GetMetadataAsync(packageId, CancellationToken.None).ConfigureAwait(false);

            var restrictedPathCombiner = new RestrictedPathCombiner((string)packagePath);
            return _fileContentLoader.FromDisk(restrictedPathCombiner.Combine(metadata.Icon));
        }
        catch
        {
            // Any exception, whether from the package lookup, the metadata, the path combining or
            // the disk load, yields the default icon instead of propagating.
            return LoadDefaultDataSourceIcon();
        }
    }

    private FileContent? LoadDefaultDataSourceIcon()
    {
        return
            _fileContentLoader.FromAssembly(typeof(DataSourceIconContentProvider).Assembly, "ObmeDor.UI.Images.DataSourceGeneric.svg", "DataSourceGeneric.svg");
    }
}
