/*
 * Builds an OData EDM model that describes a pivot cell set, together with a mapping from source
 * names to OData identifiers. BuildModel creates a container and adds a Result entity type
 * registered as an entity set. Result has one string property per non-measure hierarchy on the row
 * and column axes and one nullable double per visible measure. Each slicer group adds an entity
 * type with UN and Caption properties, with no entity set. Every name passes through the mapping,
 * and its returned identifier is what the model uses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Microsoft.OData.Edm;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;
using Pelvazo.Web.Core.OData;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Presentation.PivotTables.LiveExcel
{
	[SingleInstance(As = new[] { typeof(ICellSetEdmModelBuilder) })]
	public class CellSetEdmModelBuilder : ICellSetEdmModelBuilder
	{
		public const string ReportNamespace = "Report";
		public const string ResultTypeName = "Result";
		public const string DefaultMeasureCaption = "Value";

		public MappedEdmModel BuildModel(CellSetResource modifiedResource, CellSetSnapshot snapshot)
		{
			var model = new EdmModel();
			var mapping = new CellSetEdmModelMapping();

			var container = new EdmEntityContainer("ns", "container");
			model.AddElement(container);

			AddResultType(modifiedResource, snapshot, mapping, model, container);

			AddSlicerTypes(modifiedResource, mapping, model);

			return new MappedEdmModel(model, mapping);
		}

		private static void AddResultType(CellSetResource modifiedResource, CellSetSnapshot snapshot, CellSetEdmModelMapping mapping,
			EdmModel model, EdmEntityContainer container)
		{
			var resultType = new EdmEntityType(ReportNamespace, ResultTypeName);

			// An empty snapshot still produces the Result type and its entity set, only with no
			// properties.
			if (!snapshot.IsEmpty)
			{
				AddHierarchies(modifiedResource, mapping, resultType);

				AddMeasures(snapshot, mapping, resultType);
			}

			model.AddElement(resultType);
			container.AddEntitySet(resultType.Name, resultType);
		}

		private static void AddHierarchies(CellSetResource modifiedResource, CellSetEdmModelMapping mapping,
			EdmEntityType resultType)
		{
			foreach (string hierarchy in NonMeasureHierarchies(modifiedResource))
			{
				// The property is named from the hierarchy's caption, not its unique name.
				string property = mapping.RegisterProperty(ReportNamespace, ResultTypeName,
					modifiedResource.CubeDef.GetHierarchy(hierarchy).Caption);
				resultType.AddStructuralProperty(property, EdmPrimitiveTypeKind.String, isNullable: false);
			}
		}

		private static IEnumerable<string> NonMeasureHierarchies(CellSetResource modifiedResource)
		{
			// Rows come first, then columns. Except also yields distinct items, so a hierarchy
			// present on both axes gives one property.
			return modifiedResource.Query.RowsAxis.Dimensionality.Concat(modifiedResource.Query.ColumnsAxis.Dimensionality).Except(new[] { "[Measures]" });
		}

		private static void AddMeasures(CellSetSnapshot snapshot, CellSetEdmModelMapping mapping, EdmEntityType resultType)
		{
			// Measures come from non-blank visible leaves on both axes. They are deduplicated as
			// members before their captions are taken.
			var visibleCaptions = MeasuresInTree(snapshot.VisibleColumnNodes).Concat(MeasuresInTree(snapshot.VisibleRowNodes)).Distinct().Select(m => m.Caption);

			// If no measure is visible, one property built from DefaultMeasureCaption ("M:Value")
			// is added. This matches the fallback the result builder uses when a cell address has
			// no measure.
			var measureCaptions = visibleCaptions.DefaultIfEmpty(DefaultMeasureCaption);

			foreach (string measure in measureCaptions)
			{
				string property = mapping.RegisterProperty(ReportNamespace, ResultTypeName, MeasurePropertyName(measure));
				resultType.AddStructuralProperty(property, EdmPrimitiveTypeKind.Double, isNullable: true);
			}
		}

		private static IEnumerable<IPelvazoMember> MeasuresInTree(IEnumerable<NTreeNode<PartialTupleTreeNodeInfo>> visibleLeafNodes)
		{
			return visibleLeafNodes.Where(n => !n.IsBlank())
				.SelectMany(n => n.NodeValue.Address.Tuple.Members.Where(m => m.Hierarchy == "[Measures]"));
		}

		private static void AddSlicerTypes(CellSetResource modifiedResource, CellSetEdmModelMapping mapping, EdmModel model)
		{
			foreach (SliceGroup sliceGroup in modifiedResource.Slicers.SliceGroups)
			{
				// The type name joins the group's dimensionality unique names with commas. The
				// mapped name returned by RegisterEntityType names both the type and its
				// registered properties.
				string entityTypeName = sliceGroup.DimensionalityUniqueNames.Join(",");
				string entityTypeMap = mapping.RegisterEntityType(entityTypeName);

				var entityType = new EdmEntityType(ReportNamespace, entityTypeMap);

				string un = mapping.RegisterProperty(ReportNamespace, entityTypeMap, "UN");
				entityType.AddStructuralProperty(un, EdmPrimitiveTypeKind.String, isNullable: false);

				string caption = mapping.RegisterProperty(ReportNamespace, entityTypeMap, "Caption");
				entityType.AddStructuralProperty(caption, EdmPrimitiveTypeKind.String, isNullable: false);

				model.AddElement(entityType);
			}
		}

		public static string MeasurePropertyName(string measureCaption)
		{
			// For example, "Sales" becomes "M:Sales". The result builder calls this too, so both
			// sides derive the same original name before mapping.
			return "M:" + measureCaption;
		}
	}

	internal class CellSetEdmModelMapping : EdmModelMapping
	{
		protected override string FixIdentifier(string sourceIdentifier)
		{
			// Collapses runs of underscores left by the base fix and trims them from both ends.
			// For example, "__a___b_" becomes "_a_b_" and then "a_b".
			return base.FixIdentifier(sourceIdentifier).Replace(MultipleUnderscores, "_").Trim('_');
		}

		private static readonly Regex MultipleUnderscores = new Regex("__+");
	}
}
