/*
 * Treats a query placeholder as a formula. A static delegate turns the display query into a
 * formula component. That component's parts fill the placeholder's tab list, and binding flags the
 * placeholder invalid when the formula fails validation against the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
  [Serializable]
  public class FormulaQueryPlaceholder : TypedQueryPlaceholder, IFormulaQueryPlaceholder
  {
    /// <summary>
    /// Decides whether several merged parts become a measure formula or a set formula.
    /// </summary>
    private FieldType _fieldType;
    /// <summary>
    /// Maps a display query to its formula component. The constructor accepts only delegates
    /// without a target, so this never holds an instance.
    /// </summary>
    private GetFormulaComponentDataSource _getFormulaComponentDataSource;

    public override FieldType FieldType => this._fieldType;

    public GetFormulaComponentDataSource GetFormulaComponentDataSource => this._getFormulaComponentDataSource;

    public override IQueryPart GetAsSingleQueryPart(
      IReadOnlyList<IQueryPart> queryParts)
    {
      return FormulaQueryPlaceholder.GetAsSingleFormulaComponent(queryParts, this.FieldType);
    }

    public static IQueryPart GetAsSingleFormulaComponent(
      IReadOnlyList<IQueryPart> queryParts,
      FieldType fieldType)
    {
      // If IsSingular reports one part, that part comes back unchanged. Otherwise all parts are
      // wrapped in one FormulaMember: three parts with FieldType.Measure give a MeasureFormula
      // over those three, and any other field type gives a SetFormula.
      return queryParts.IsSingular<IQueryPart>() ? queryParts.Single<IQueryPart>() : (IQueryPart) new FormulaMember(fieldType == FieldType.Measure ? FormulaType.MeasureFormula : FormulaType.SetFormula, queryParts.ToArray<IQueryPart>());
    }

    public FormulaQueryPlaceholder(
      QueryPlaceholder queryPlaceholder,
      FieldType fieldType,
      GetFormulaComponentDataSource getFormulaComponentDataSource,
      InlineTemplateType templates)
      : base(queryPlaceholder, templates)
    {
      // Target is null only for static methods, so any instance or closure delegate is refused
      // here.
      if (getFormulaComponentDataSource.Target != null)
        throw new ArgumentException("Delegate function must be static.", nameof (getFormulaComponentDataSource));
      this._fieldType = fieldType;
      this._getFormulaComponentDataSource = getFormulaComponentDataSource;
    }

    public override void Bind(PlaceholderHelper helper)
    {
      base.Bind(helper);
      // Validation reruns on every bind, so the InvalidFormula flag follows the formula currently
      // produced for the display query.
      this.QueryPlaceholder.InvalidFormula = !this.Validate(helper).IsValid;
      this.QueryPlaceholder.DefaultTemplate = new Guid?(SystemResources.Constant);
    }

    public override void UpdatePlaceholderControl(
      QueryPlaceholder queryPlaceholder,
      string statePocketKey,
      int size)
    {
      base.UpdatePlaceholderControl(queryPlaceholder, statePocketKey, size);
      queryPlaceholder.EnableClientSideSelection = true;
    }

    public override IEnumerable<IQueryPart> GetTabQueryParts(PlaceholderHelper helper)
    {
      // Components that are QueryPartWrapper instances are left out of the tab parts.
      return this._getFormulaComponentDataSource(helper.DisplayQuery).Formula.Components.Where<IQueryPart>((Func<IQueryPart, bool>) (qp => !(qp is QueryPartWrapper)));
    }

    public FormulaValidationReport Validate(PlaceholderHelper helper)
    {
      return new Pelvazo.Olap.Query.FormulaValidator(this._getFormulaComponentDataSource(helper.DisplayQuery).Formula).Validate(helper.Connection);
    }

    public override IQueryPart GetPlaceholderQueryPart(PlaceholderHelper helper)
    {
      return (IQueryPart) this.GetFormulaComponentDataSource(helper.DisplayQuery);
    }
  }
}
