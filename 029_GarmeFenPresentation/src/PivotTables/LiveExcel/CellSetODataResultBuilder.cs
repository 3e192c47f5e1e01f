/*
 * Turns a cell-set snapshot into OData records shaped by the EDM model from the model builder.
 * Every pairing of a visible non-blank row leaf with a column leaf gives a cell address. Addresses
 * are grouped by their non-measure members, so each group becomes one record holding hierarchy
 * captions plus one numeric value per measure. Values whose name has no mapped property are
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.OData;

namespace GarmeFen.Presentation.PivotTables.LiveExcel
{
	[SingleInstance(As = new[] { typeof(ICellSetODataResultBuilder) })]
	public class CellSetODataResultBuilder : ICellSetODataResultBuilder
	{
		private ICellSetEdmModelBuilder _edmModelBuilder;

		public CellSetODataResultBuilder(ICellSetEdmModelBuilder edmModelBuilder)
		{
			_edmModelBuilder = edmModelBuilder;
		}

		public ODataRecord[] GetResults(CellSetResource modifiedResource, CellSetSnapshot snapshot)
		{
			MappedEdmModel model = _edmModelBuilder.BuildModel(modifiedResource, snapshot);
			
			return FullyQualifiedMemberTuples(snapshot)
				.Select(tuple => BuildRecord(modifiedResource, snapshot, model, tuple)).ToArray();
		}

		private static IEnumerable<IGrouping<PelvazoTuple, CellAddress>> FullyQualifiedMemberTuples(
			CellSetSnapshot snapshot)
		{
			var results =
				from rowNode in snapshot.VisibleRowNodes.Where(n => !n.IsBlank())
				from columnNode in snapshot.VisibleColumnNodes.Where(n => !n.IsBlank())
				let cellAddress = snapshot.BuildCellAddress(columnNode, rowNode)
				select cellAddress;

			// For example, one row node crossed with Sales and Cost column nodes gives two
			// addresses sharing one key, so they form one record with two measure values.
			return results.GroupBy(cellAddress => new PelvazoTuple(cellAddress.Members.Where(m => !m.IsMeasure())));
		}

		private static ODataRecord BuildRecord(CellSetResource resourceForQuery, CellSetSnapshot snapshot, 
			MappedEdmModel model, IGrouping<PelvazoTuple, CellAddress> tuple)
		{
			var values = new Dictionary<string, object>();

			foreach (IPelvazoMember member in tuple.Key.Members)
			{
				string hierarchyCaption = resourceForQuery.CubeDef.GetHierarchy(member.Hierarchy).Caption;

				var property = GetResultPropertyName(model, hierarchyCaption);
				if (property != null)
				{
					values[property] = member.Caption;
				}
			}

			foreach (CellAddress cellAddress in tuple)
			{
				// SingleOrDefault throws if an address holds more than one measure member. An
				// address with no measure maps to the default caption, as in the model builder.
				string measureCaption = cellAddress.Members.SingleOrDefault(m => m.Hierarchy == "[Measures]")?.Caption ??
				                        CellSetEdmModelBuilder.DefaultMeasureCaption;

				string property = GetResultPropertyName(model, CellSetEdmModelBuilder.MeasurePropertyName(measureCaption));
				if (property != null)
				{
					IFormattedCell cell = snapshot.Cell(cellAddress);
					if (cell is not null)
					{
						// A cell without a numeric value leaves its property absent from the
						// record rather than null.
						if (cell.Content.HasNumericValue)
						{
							values[property] = cell.Content.RawNumericValue;
						}
					}
				}
			}

			return new ODataRecord(values);
		}

		private static string GetResultPropertyName(MappedEdmModel model, string originalPropertyName)
		{
			return model.Mapping.GetODataPropertyName(CellSetEdmModelBuilder.ReportNamespace, CellSetEdmModelBuilder.ResultTypeName, originalPropertyName).OrNull();
		}
	}

	public record ODataRecord(
		[property: Newtonsoft.Json.JsonExtensionData]
		IDictionary<string, object> Properties);
}
