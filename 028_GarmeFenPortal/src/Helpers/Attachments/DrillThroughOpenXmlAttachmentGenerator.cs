/*
 * Produces Excel attachments for drill-through cell sets by handing the work to the shared Open
 * XML generator, together with that generator's own CommonSettings and the Excel format. It
 * matches resources by the same DrillThroughCellSet type string as the CSV generator.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers.Attachments
{
	[InstancePerDependency(As = new[] { typeof(IAttachmentGenerator) })]
	public class DrillThroughOpenXmlAttachmentGenerator : IAttachmentGenerator
	{
		private readonly IOpenXmlAttachmentGenerator _openXmlAttachmentGenerator;

		public DrillThroughOpenXmlAttachmentGenerator(IOpenXmlAttachmentGenerator openXmlAttachmentGenerator)
		{
			_openXmlAttachmentGenerator = openXmlAttachmentGenerator;
		}

		public IFile Create(Resource resource)
		{
			return _openXmlAttachmentGenerator.Create(resource, Settings, Format);
		}

		public FileFormat Format => FileFormat.Excel;

		public bool SupportsResource(ResourceProperties properties)
		{
			return properties.ResourceType == "DrillThroughCellSet";
		}

		// This is read again on every Create call rather than stored.
		private PivotTableSettings Settings => _openXmlAttachmentGenerator.CommonSettings;
	}
}
