namespace GarmeFen.Resources.Query.Sets;

using Autofac.AttributeExtensions;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query;
using Pelvazo.Text;

[SingleInstance(As = new[] { typeof(IModelRoleNamedSetMdxGenerator) })]
public class ModelRoleNamedSetMdxGenerator : IModelRoleNamedSetMdxGenerator
{
	public string GetMdx(PelvazoNamedSet pelvazoNamedSet)
	{
		var query = new AnalysisQuery();
		query.Axes.Add(new Axis(AxisEnum.Columns));
		// The named set is placed on a single columns axis only so the generator has a query to
		// build the set from.
		query.ColumnsAxis.Sets.Sets.AddRange(pelvazoNamedSet.SetList.Sets);

		var domGenerator = new DomGenerator(CubeDefinitionFactory.GetCubeDef(pelvazoNamedSet.Connection), query, pelvazoNamedSet.Connection);
		// Members are resolved so the printed set uses fully qualified names; whitespace is then
		// normalized to give one stable text.
		using (domGenerator.NewDomGeneratorScope(true, true, true)) // We just need the generator to print the set. We need to resolve the members to make them fully qualified
		{
			var dom = domGenerator.SetList(query.ColumnsAxis.Sets);
			return dom.Print().NormalizeWhitespace();
		}
	}
}
