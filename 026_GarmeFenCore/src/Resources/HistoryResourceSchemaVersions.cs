/*
 * Holds fixed tables, one per export format version, that map resource type names to the schema
 * version each type had in that format. The tables are JSON text. ForSnapshot picks the table for
 * an ExportVersion and passes it to ResourceSchemaVersions.DeserializeJson, which returns a
 * read-only dictionary of Version values. Nothing is cached, so every call parses the text again
 * and builds a new result. The snapshots differ where a type's version number changes or where a
 * type is absent. A lookup for a type missing from a snapshot finds no entry in that version's
 * dictionary.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Static-only lookup of historical schema versions keyed by export format; instances carry no
    /// state.
    /// </summary>
    public class HistoryResourceSchemaVersions
    {
        /// <summary>
        /// Snapshot for V10_0, used as the reference for the later tables. The cell set types and
        /// Analysis are at 50.0. Some values have three parts, such as 2017.2.1 for the process
        /// script resources and 2017.1.5 for data source metadata, so consumers must accept more
        /// than major.minor.
        /// </summary>
        private const string V10_0_Snapshot = @"{
    ""NullResource"": ""1.0"",
    ""Folder"": ""4.0"",
    ""ConflictResource"": ""1.0"",
    ""CompressedBlob"": ""3.0"",
    ""JsonBlob"": ""3.0"",
    ""PfxBlob"": ""3.0"",
    ""XmlBlob"": ""3.0"",
    ""CsvBlob"": ""3.0"",
    ""Blob"": ""3.0"",
    ""ExcelBlob"": ""3.0"",
    ""TextBlob"": ""3.0"",
    ""NamedSetCellSet"": ""50.0"",
    ""CalculatedMemberCellSet"": ""50.0"",
    ""Webpage"": ""2.0"",
    ""ShapeFile"": ""2.0"",
    ""Theme"": ""7.0"",
    ""Slicer"": ""18.0"",
    ""CompositeKpi"": ""9.0"",
    ""StatusIconSet"": ""2.0"",
    ""ReportingServicesReport"": ""7.0"",
    ""ASExtension"": ""3.0"",
    ""ConfiguredCube"": ""4.0"",
    ""RichTextObject"": ""3.0"",
    ""ReportPack"": ""9.0"",
    ""GaugeStyle"": ""2.0"",
    ""Kpi"": ""10.0"",
    ""Import"": ""3.0"",
    ""Dashboard"": ""16.0"",
    ""PublicationRule"": ""11.0"",
    ""CubeChangedEvent"": ""3.0"",
    ""ConditionalEvent"": ""3.0"",
    ""ResourceChangedEvent"": ""2.0"",
    ""ScheduledEvent"": ""3.0"",
    ""QueryConditionEvent"": ""2.0"",
    ""OlapDataSource"": ""10.0"",
    ""Analysis"": ""50.0"",
    ""DrillThroughCellSet"": ""50.0"",
    ""ImageBlob"": ""3.0"",
    ""SvgBlob"": ""3.0"",
    ""WordBlob"": ""3.0"",
    ""PowerPointBlob"": ""3.0"",
    ""PdfBlob"": ""3.0"",
    ""PelvazoFileBlob"": ""3.0"",
    ""XamlPngBlob"": ""4.0"",
    ""CommonPipelineDefinitionResource"": ""2020.1"",
    ""SolutionFolderResource"": ""2019.0"",
    ""MergeResource"": ""2019.0"",
    ""DataSourceOAuthTokensResource"": ""2021.1"",
    ""PublishedCommonPipelineDefinitionResource"": ""2020.1"",
    ""PublishedSolutionFolderResource"": ""2019.0"",
    ""PublishedMergeResource"": ""2019.0"",
    ""DataSourceSensitiveData"": ""3.0"",
    ""ProcessScriptResource"": ""2017.2.1"",
    ""ModelRoleResource"": ""2020.1"",
    ""PublishedModelRoleResource"": ""2020.1"",
    ""PublishedProcessScriptResource"": ""2017.2.1"",
    ""ModelAnalyticsResource"": ""2018.1"",
    ""DataSourceMetadataResource"": ""2017.1.5"",
    ""ModelFolder"": ""4.0"",
    ""PublishedModelResource"": ""2020.2"",
    ""SolutionResource"": ""2019.3"",
    ""PublishedDataSourceResource"": ""2021.1"",
    ""ModelProcessArtifactResource"": ""2018.0"",
    ""PublishedPipelineResource"": ""2021.1"",
    ""ModelWizardResource"": ""1.0"",
    ""MicrosoftModelServerResource"": ""2019.1"",
    ""DataSourceResource"": ""2021.1"",
    ""PipelineResource"": ""2021.1"",
    ""ModelResource"": ""2020.2"",
    ""PelvazoCalculatedMember"": ""6.0"",
    ""ExpressionTemplate"": ""6.0"",
    ""PelvazoNamedSet"": ""8.0""
}";

        /// <summary>
        /// Snapshot for V10_1. It has no spaces after the colons, which JSON ignores, so it parses
        /// like the others. Compared with V10_0, the cell set types and Analysis move to 52.0.
        /// DataSourceOAuthTokensResource, DataSourceResource and PublishedDataSourceResource move
        /// to 2021.3. ModelResource and PublishedModelResource move to 2022.1. PipelineResource and
        /// PublishedPipelineResource move to 2022.0. For example, ForSnapshot(ExportVersion.V10_1)
        /// yields a ModelResource entry built from "2022.1".
        /// </summary>
        private const string V10_1_Snapshot = @"{
    ""NullResource"":""1.0"",
    ""Folder"":""4.0"",
    ""ConflictResource"":""1.0"",
    ""CompressedBlob"":""3.0"",
    ""JsonBlob"":""3.0"",
    ""PfxBlob"":""3.0"",
    ""XmlBlob"":""3.0"",
    ""CsvBlob"":""3.0"",
    ""Blob"":""3.0"",
    ""ExcelBlob"":""3.0"",
    ""TextBlob"":""3.0"",
    ""NamedSetCellSet"":""52.0"",
    ""CalculatedMemberCellSet"":""52.0"",
    ""Webpage"":""2.0"",
    ""ShapeFile"":""2.0"",
    ""Theme"":""7.0"",
    ""Slicer"":""18.0"",
    ""CompositeKpi"":""9.0"",
    ""StatusIconSet"":""2.0"",
    ""ReportingServicesReport"":""7.0"",
    ""ASExtension"":""3.0"",
    ""ConfiguredCube"":""4.0"",
    ""RichTextObject"":""3.0"",
    ""ReportPack"":""9.0"",
    ""GaugeStyle"":""2.0"",
    ""Kpi"":""10.0"",
    ""Import"":""3.0"",
    ""Dashboard"":""16.0"",
    ""PublicationRule"":""11.0"",
    ""CubeChangedEvent"":""3.0"",
    ""ConditionalEvent"":""3.0"",
    ""ResourceChangedEvent"":""2.0"",
    ""ScheduledEvent"":""3.0"",
    ""QueryConditionEvent"":""2.0"",
    ""OlapDataSource"":""10.0"",
    ""Analysis"":""52.0"",
    ""DrillThroughCellSet"":""52.0"",
    ""ImageBlob"":""3.0"",
    ""SvgBlob"":""3.0"",
    ""WordBlob"":""3.0"",
    ""PowerPointBlob"":""3.0"",
    ""PdfBlob"":""3.0"",
    ""PelvazoFileBlob"":""3.0"",
    ""XamlPngBlob"":""4.0"",
    ""CommonPipelineDefinitionResource"":""2020.1"",
    ""SolutionFolderResource"":""2019.0"",
    ""MergeResource"":""2019.0"",
    ""DataSourceOAuthTokensResource"":""2021.3"",
    ""PublishedCommonPipelineDefinitionResource"":""2020.1"",
    ""PublishedSolutionFolderResource"":""2019.0"",
    ""PublishedMergeResource"":""2019.0"",
    ""DataSourceSensitiveData"":""3.0"",
    ""ProcessScriptResource"":""2017.2.1"",
    ""ModelRoleResource"":""2020.1"",
    ""PublishedModelRoleResource"":""2020.1"",
    ""PublishedProcessScriptResource"":""2017.2.1"",
    ""ModelAnalyticsResource"":""2018.1"",
    ""DataSourceMetadataResource"":""2017.1.5"",
    ""ModelFolder"":""4.0"",
    ""PublishedModelResource"":""2022.1"",
    ""SolutionResource"":""2019.3"",
    ""PublishedDataSourceResource"":""2021.3"",
    ""ModelProcessArtifactResource"":""2018.0"",
    ""PublishedPipelineResource"":""2022.0"",
    ""ModelWizardResource"":""1.0"",
    ""MicrosoftModelServerResource"":""2019.1"",
    ""DataSourceResource"":""2021.3"",
    ""PipelineResource"":""2022.0"",
    ""ModelResource"":""2022.1"",
    ""PelvazoCalculatedMember"":""6.0"",
    ""ExpressionTemplate"":""6.0"",
    ""PelvazoNamedSet"":""8.0""
}";

        /// <summary>
        /// Snapshot for V10_2. It is the only table without a DataSourceOAuthTokensResource key, so
        /// that type has no version for this format. The cell set types and Analysis are at 53.0.
        /// DataSourceResource and PublishedDataSourceResource are at 2022.5. The pipeline resources
        /// are at 2023.2, and the model resources are at 2022.2.
        /// </summary>
        private const string V10_2_Snapshot = @"{
    ""NullResource"": ""1.0"",
    ""Folder"": ""4.0"",
    ""ConflictResource"": ""1.0"",
    ""CompressedBlob"": ""3.0"",
    ""JsonBlob"": ""3.0"",
    ""PfxBlob"": ""3.0"",
    ""XmlBlob"": ""3.0"",
    ""CsvBlob"": ""3.0"",
    ""Blob"": ""3.0"",
    ""ExcelBlob"": ""3.0"",
    ""TextBlob"": ""3.0"",
    ""NamedSetCellSet"": ""53.0"",
    ""CalculatedMemberCellSet"": ""53.0"",
    ""Webpage"": ""2.0"",
    ""ShapeFile"": ""2.0"",
    ""Theme"": ""7.0"",
    ""Slicer"": ""18.0"",
    ""CompositeKpi"": ""9.0"",
    ""StatusIconSet"": ""2.0"",
    ""ReportingServicesReport"": ""7.0"",
    ""ASExtension"": ""3.0"",
    ""ConfiguredCube"": ""4.0"",
    ""RichTextObject"": ""3.0"",
    ""ReportPack"": ""9.0"",
    ""GaugeStyle"": ""2.0"",
    ""Kpi"": ""10.0"",
    ""Import"": ""3.0"",
    ""Dashboard"": ""16.0"",
    ""PublicationRule"": ""11.0"",
    ""CubeChangedEvent"": ""3.0"",
    ""ConditionalEvent"": ""3.0"",
    ""ResourceChangedEvent"": ""2.0"",
    ""ScheduledEvent"": ""3.0"",
    ""QueryConditionEvent"": ""2.0"",
    ""OlapDataSource"": ""10.0"",
    ""Analysis"": ""53.0"",
    ""DrillThroughCellSet"": ""53.0"",
    ""ImageBlob"": ""3.0"",
    ""SvgBlob"": ""3.0"",
    ""WordBlob"": ""3.0"",
    ""PowerPointBlob"": ""3.0"",
    ""PdfBlob"": ""3.0"",
    ""PelvazoFileBlob"": ""3.0"",
    ""XamlPngBlob"": ""4.0"",
    ""CommonPipelineDefinitionResource"": ""2020.1"",
    ""SolutionFolderResource"": ""2019.0"",
    ""MergeResource"": ""2019.0"",
    ""PublishedCommonPipelineDefinitionResource"": ""2020.1"",
    ""PublishedSolutionFolderResource"": ""2019.0"",
    ""PublishedMergeResource"": ""2019.0"",
    ""DataSourceSensitiveData"": ""3.0"",
    ""ProcessScriptResource"": ""2017.2.1"",
    ""ModelRoleResource"": ""2020.1"",
    ""PublishedModelRoleResource"": ""2020.1"",
    ""PublishedProcessScriptResource"": ""2017.2.1"",
    ""ModelAnalyticsResource"": ""2018.1"",
    ""DataSourceMetadataResource"": ""2017.1.5"",
    ""ModelFolder"": ""4.0"",
    ""PublishedModelResource"": ""2022.2"",
    ""SolutionResource"": ""2019.3"",
    ""PublishedDataSourceResource"": ""2022.5"",
    ""ModelProcessArtifactResource"": ""2018.0"",
    ""PublishedPipelineResource"": ""2023.2"",
    ""ModelWizardResource"": ""1.0"",
    ""MicrosoftModelServerResource"": ""2019.1"",
    ""DataSourceResource"": ""2022.5"",
    ""PipelineResource"": ""2023.2"",
    ""ModelResource"": ""2022.2"",
    ""PelvazoCalculatedMember"": ""6.0"",
    ""ExpressionTemplate"": ""6.0"",
    ""PelvazoNamedSet"": ""8.0""
}";

        /// <summary>
        /// Snapshot for V2024_7. It lists DataSourceOAuthTokensResource again, still at 2021.3. It
        /// drops SolutionFolderResource, MergeResource, PublishedSolutionFolderResource and
        /// PublishedMergeResource, so it has four fewer entries than V10_0. Its keys are in a
        /// different order, which does not affect lookups by key. The cell set types and Analysis
        /// reach 54.0. The model, data source and MicrosoftModelServerResource entries are at
        /// 2024.1, and the pipeline entries are at 2024.2.
        /// </summary>
        private const string V2024_7_Snapshot = @"{
    ""NullResource"": ""1.0"",
    ""Folder"": ""4.0"",
    ""ConflictResource"": ""1.0"",
    ""CompressedBlob"": ""3.0"",
    ""JsonBlob"": ""3.0"",
    ""PfxBlob"": ""3.0"",
    ""XmlBlob"": ""3.0"",
    ""CsvBlob"": ""3.0"",
    ""Blob"": ""3.0"",
    ""ExcelBlob"": ""3.0"",
    ""TextBlob"": ""3.0"",
    ""NamedSetCellSet"": ""54.0"",
    ""CalculatedMemberCellSet"": ""54.0"",
    ""Webpage"": ""2.0"",
    ""Theme"": ""7.0"",
    ""Slicer"": ""18.0"",
    ""ShapeFile"": ""2.0"",
    ""CompositeKpi"": ""9.0"",
    ""StatusIconSet"": ""2.0"",
    ""ReportingServicesReport"": ""7.0"",
    ""ASExtension"": ""3.0"",
    ""RichTextObject"": ""3.0"",
    ""ReportPack"": ""9.0"",
    ""PublicationRule"": ""11.0"",
    ""GaugeStyle"": ""2.0"",
    ""Kpi"": ""10.0"",
    ""Import"": ""3.0"",
    ""CubeChangedEvent"": ""3.0"",
    ""ConditionalEvent"": ""3.0"",
    ""ResourceChangedEvent"": ""2.0"",
    ""ScheduledEvent"": ""3.0"",
    ""QueryConditionEvent"": ""2.0"",
    ""OlapDataSource"": ""10.0"",
    ""Dashboard"": ""16.0"",
    ""ConfiguredCube"": ""4.0"",
    ""Analysis"": ""54.0"",
    ""DrillThroughCellSet"": ""54.0"",
    ""ImageBlob"": ""3.0"",
    ""SvgBlob"": ""3.0"",
    ""WordBlob"": ""3.0"",
    ""PowerPointBlob"": ""3.0"",
    ""PdfBlob"": ""3.0"",
    ""PelvazoFileBlob"": ""3.0"",
    ""XamlPngBlob"": ""4.0"",
    ""DataSourceOAuthTokensResource"": ""2021.3"",
    ""CommonPipelineDefinitionResource"": ""2020.1"",
    ""PublishedCommonPipelineDefinitionResource"": ""2020.1"",
    ""DataSourceSensitiveData"": ""3.0"",
    ""ProcessScriptResource"": ""2017.2.1"",
    ""ModelRoleResource"": ""2020.1"",
    ""PublishedModelRoleResource"": ""2020.1"",
    ""PublishedProcessScriptResource"": ""2017.2.1"",
    ""ModelAnalyticsResource"": ""2018.1"",
    ""DataSourceMetadataResource"": ""2017.1.5"",
    ""ModelFolder"": ""4.0"",
    ""PublishedModelResource"": ""2024.1"",
    ""SolutionResource"": ""2019.3"",
    ""PublishedDataSourceResource"": ""2024.1"",
    ""ModelProcessArtifactResource"": ""2018.0"",
    ""PublishedPipelineResource"": ""2024.2"",
    ""ModelWizardResource"": ""1.0"",
    ""MicrosoftModelServerResource"": ""2024.1"",
    ""DataSourceResource"": ""2024.1"",
    ""PipelineResource"": ""2024.2"",
    ""ModelResource"": ""2024.1"",
    ""PelvazoCalculatedMember"": ""6.0"",
    ""ExpressionTemplate"": ""6.0"",
    ""PelvazoNamedSet"": ""8.0""
}";

        /// <summary>
        /// Returns the type-to-version map recorded for the given export format. The result comes
        /// straight from ResourceSchemaVersions.DeserializeJson on the matching constant, so how
        /// values are parsed into Version depends on that method. Only the four listed
        /// ExportVersion values are accepted.
        /// </summary>
        public static IReadOnlyDictionary<string, Version> ForSnapshot(ExportVersion exportVersion)
        {
            // Each supported case maps to exactly one snapshot constant. Adding a new
            // ExportVersion member needs a new constant and a new case here; otherwise calls for
            // that version reach the default branch and throw.
            switch (exportVersion)
            {
                case ExportVersion.V10_0:
                    return ResourceSchemaVersions.DeserializeJson(V10_0_Snapshot);
                case ExportVersion.V10_1:
                    return ResourceSchemaVersions.DeserializeJson(V10_1_Snapshot);
                case ExportVersion.V10_2:
                    return ResourceSchemaVersions.DeserializeJson(V10_2_Snapshot);
                case ExportVersion.V2024_7:
                    return ResourceSchemaVersions.DeserializeJson(V2024_7_Snapshot);
                // Any other value ends up here, including enum members without a snapshot and
                // integers cast to ExportVersion. The exception message carries the value so the
                // unsupported version can be seen.
                default:
                    throw new InvalidOperationException($"{exportVersion} is not a supported schema version!");
            }
        }
    }
}
