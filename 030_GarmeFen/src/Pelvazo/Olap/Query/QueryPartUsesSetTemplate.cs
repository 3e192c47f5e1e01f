/*
 * Query visitor that reports whether any traversed query part is a set template instance,
 * combining child results with logical OR.
 */
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
  public class QueryPartUsesSetTemplate : TraversingQueryVisitor<bool>
  {

    public override bool SetTemplate(SetTemplateInstance setTemplateInstance)
    {
      return true;
    }

    protected override bool DefaultReturnValue => false;

    protected override bool Aggregate(bool one, bool two)
    {
      return one | two;
    }
  }
}
