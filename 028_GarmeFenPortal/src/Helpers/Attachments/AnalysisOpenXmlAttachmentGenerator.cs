/*
 * Produces Excel attachments for "Analysis" resources by delegating to the shared OpenXml
 * generator. Only the pivot-table settings are added here.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [InstancePerDependency(As = new[] { typeof(IAttachmentGenerator) })]
    public class AnalysisOpenXmlAttachmentGenerator : IAttachmentGenerator
    {
        private readonly IOpenXmlAttachmentGenerator openXmlAttachmentGenerator;

        public AnalysisOpenXmlAttachmentGenerator(IOpenXmlAttachmentGenerator openXmlAttachmentGenerator)
        {
            this.openXmlAttachmentGenerator = openXmlAttachmentGenerator;
        }

        public IFile Create(Resource resource)
        {
            return openXmlAttachmentGenerator.Create(resource, Settings, Format);
        }

        public FileFormat Format => FileFormat.Excel;

        public bool SupportsResource(ResourceProperties properties)
        {
            return properties.ResourceType == "Analysis";
        }

        private PivotTableSettings Settings
        {
            // Recomputed on each access. The result is the generator's common flags with
            // ExcludeHierarchyCaptions added: ApplyValueFormattingToTextValues,
            // IgnoreTotalsOnFlatAxes, ResultMembersOnly and ExcludeHierarchyCaptions.
            get { return openXmlAttachmentGenerator.CommonSettings | PivotTableSettings.ExcludeHierarchyCaptions; }
        }
    }
}
