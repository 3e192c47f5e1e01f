/*
 * Finds the one file-type setting among a data source's setting metadata. A visitor returns the
 * setting itself for file metadata and null for every other kind. GetStoredFileDefinition builds
 * on that lookup and wraps the found setting in a StoredFileDefinition.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSourceMetadata;

[SingleInstance]
public class StoredFileSettingRetriever
{
    /// <summary>
    /// NotNull drops the visitor's nulls. SingleOrDefault then gives null when there is no file
    /// setting and throws when there are two or more. Example: settings [string, file, bool] map to
    /// [null, file, null] and yield the file setting.
    /// </summary>
    public IFileDataSourceSettingMetadata GetFileDataSourceSetting(
        IEnumerable<IDataSourceSettingMetadata> settings) =>
        settings.Select(s => s.Accept(new StoredFileSettingMetadataVisitor())).NotNull().SingleOrDefault();

    /// <summary>
    /// This calls GetFileDataSourceSetting before Safe runs, so two or more file settings throw
    /// here as well, before any definition is built.
    /// </summary>
    public IStoredFileDefinition GetStoredFileDefinition(
        IEnumerable<IDataSourceSettingMetadata> settings) =>
        GetFileDataSourceSetting(settings).Safe(fileSettings => new StoredFileDefinition(fileSettings));

    /// <summary>
    /// Each Visit overload matches one kind of setting metadata, and only the file overload returns
    /// non-null. Any kind added to the visitor interface needs an overload here returning null, or
    /// the class will not compile.
    /// </summary>
    private class StoredFileSettingMetadataVisitor : IDataSourceSettingMetadataVisitor<IFileDataSourceSettingMetadata>
    {
        public IFileDataSourceSettingMetadata
            Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata) =>
            fileDataSourceSettingMetadata;

        public IFileDataSourceSettingMetadata
            Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata) =>
            null;

        public IFileDataSourceSettingMetadata Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata) =>
            null;

        public IFileDataSourceSettingMetadata Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata) =>
            null;

        public IFileDataSourceSettingMetadata Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata) =>
            null;

        public IFileDataSourceSettingMetadata
            Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(
            IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(
            IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(
            IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(
            IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata) => null;

        public IFileDataSourceSettingMetadata Visit(
            IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata) => null;
    }
}
