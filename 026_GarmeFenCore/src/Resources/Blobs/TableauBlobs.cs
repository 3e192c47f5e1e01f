/*
 * Defines two serializable blob resource kinds, one for Tableau data source files and one for
 * workbook files. Each is tied by attribute to a type-info class that supplies its localized
 * display name. Each blob nests a mappings class that Autofac registers as a single
 * IHasMimeTypeMappings instance. Its static Mappings list feeds both GetMappings and the blob's
 * SupportedTypeMappings, so both report the same extensions.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources.Blobs;

[Serializable]
[ResourceTypeInfo(typeof(TableauDataSourceBlobTypeInfo))]
public class TableauDataSourceBlob : Blob
{
    [SingleInstance(As = [typeof(IHasMimeTypeMappings)])]
    public class TableauDataSourceTypeMappings : IHasMimeTypeMappings
    {
        /// <summary>
        /// Both extensions share one MIME type string, so only the extension tells them apart.
        /// </summary>
        public static IEnumerable<MimeTypeMapping> Mappings =>
            [
                new(".tds", "application/x-tableau-data-source"),
                new(".tdsx", "application/x-tableau-data-source")
            ];

        public IEnumerable<MimeTypeMapping> GetMappings() => Mappings;
    }

    /// <summary>
    /// Reads the static list directly, so no container instance is needed.
    /// </summary>
    public override IEnumerable<MimeTypeMapping>
        SupportedTypeMappings => TableauDataSourceTypeMappings.Mappings;
}

public class TableauDataSourceBlobTypeInfo : BaseBlobTypeInfo
{
    public override string LocalizedName =>
        CoreResourceText.TypeName_TableauDataSourceBlob;
}

[Serializable]
[ResourceTypeInfo(typeof(TableauWorkbookBlobTypeInfo))]
public class TableauWorkbookBlob : Blob
{
    [SingleInstance(As = [typeof(IHasMimeTypeMappings)])]
    public class TableauWorkbookTypeMappings : IHasMimeTypeMappings
    {
        public static IEnumerable<MimeTypeMapping> Mappings =>
            [new(".twb", "application/x-tableau-workbook")];

        public IEnumerable<MimeTypeMapping> GetMappings() => Mappings;
    }

    public override IEnumerable<MimeTypeMapping>
        SupportedTypeMappings => TableauWorkbookTypeMappings.Mappings;
}

public class TableauWorkbookBlobTypeInfo : BaseBlobTypeInfo
{
    public override string LocalizedName =>
        CoreResourceText.TypeName_TableauWorkbookBlob;
}
