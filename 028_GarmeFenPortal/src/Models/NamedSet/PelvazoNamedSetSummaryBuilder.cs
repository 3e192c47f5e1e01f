/*
 * Summarizes a named set resource. The generic property nodes are yielded first, then a table with
 * the display folder and, when present, the parent hierarchy. After that comes a Sets category
 * built from the set list, and last the prompt-on-import flag. The cube definition is read once
 * from the connection and shared by both query-part summaries. Those summaries also receive the
 * set list's sets and the resource properties.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets;
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.NamedSet
{
	[ImplementationFor(typeof(PelvazoNamedSet))]
	public class PelvazoNamedSetSummaryBuilder : ResourceSummaryBuilder<PelvazoNamedSet>
	{
		private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
		private readonly IRootQueryPartSummaryBuilder _queryPartSummaryBuilder;
		private readonly IResourceNodeFactory _resourceNodeFactory;

		public PelvazoNamedSetSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesBuilder,
			IRootQueryPartSummaryBuilder queryPartSummaryBuilder, IResourceNodeFactory resourceNodeFactory)
		{
			_propertiesBuilder = propertiesBuilder;
			_queryPartSummaryBuilder = queryPartSummaryBuilder;
			_resourceNodeFactory = resourceNodeFactory;
		}

		protected override IResourceNode Build(PelvazoNamedSet item, ISummaryResourceProvider resourceProvider)
		{
			return _resourceNodeFactory.Create(item, ResourceSummary(item));
		}

		private IEnumerable<ISummaryNode> ResourceSummary(PelvazoNamedSet item)
		{
			foreach (var node in _propertiesBuilder.Build(item.Properties))
			{
				yield return node;
			}

			// The connection is dereferenced without a null check. Because this is an iterator,
			// the call runs only when enumeration gets past the property nodes.
			var cubeDefinition = item.Connection.GetCubeDef();

			yield return new TableNode(GetNamedSetProperties(item, cubeDefinition));

			var nodes = _queryPartSummaryBuilder.Build(item.SetList, cubeDefinition, item.SetList.Sets, item.Properties);

			yield return new CategoryNode(ResourceSummaryText.Sets, nodes);

			yield return new PropertyNode(ImportText.Label_PromptOnImport, new BooleanNode(item.PromptOnImport));
		}

		private IEnumerable<PropertyRowNode> GetNamedSetProperties(PelvazoNamedSet item,  ICubeDefinition cubeDefinition)
		{
			// The display folder row is emitted whether or not a folder is set.
			yield return new PropertyRowNode(ControlText.Label_DisplayFolder, new StringNode(item.DisplayFolder?.Value));
			// The parent hierarchy needs both a non-null holder and a value. GetHierarchy reads
			// Value directly, so it is called only under this check.
			if (item.ParentHierarchy != null && item.ParentHierarchy.HasValue)
			{
				yield return new PropertyRowNode(NamedSetText.Label_ParentHierarchy, GetHierarchy(item, cubeDefinition).ToArray());
			}
		}

		private IEnumerable<ISummaryNode> GetHierarchy(PelvazoNamedSet item, ICubeDefinition cubeDefinition)
		{
			// The hierarchy is summarized with the same cube definition, sets and properties as
			// the set list, so references resolve the same way.
			return _queryPartSummaryBuilder.Build(item.ParentHierarchy.Value, cubeDefinition, item.SetList.Sets, item.Properties);
		}
	}
}
