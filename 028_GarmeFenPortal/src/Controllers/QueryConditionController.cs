/*
 * Serves the evaluated values of a query condition's left and right formulas as JSON. Each formula
 * is evaluated against the condition's connection with no filter providers. The result is turned
 * into display text and an optional tooltip. Errors show the error label with the message as
 * tooltip. Real numbers show their formatted value, null shows "-", and anything else, including a
 * numeric value that is not real, gets the NaN label and tooltip.
 */
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Events.QueryConditionEvents;
using Pelvazo.Query.Filters;
using IFilterProvider = Pelvazo.Query.Filters.IFilterProvider;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers;
[ResourceController]
public class QueryConditionController : Controller
{
    private readonly QueryConditionEvent _condition;
    private readonly IFormulaQueryEvaluator _queryEvaluator;

    public QueryConditionController(QueryConditionEvent condition,
        IFormulaQueryEvaluator queryEvaluator)
    {
        _condition = condition;
        _queryEvaluator = queryEvaluator;
    }

    public JsonNetResult<QueryConditionResultModel> GetResults()
    {
        return JsonNetResult.Create(new QueryConditionResultModel
        {
            LeftValue = GetFormulaValue(_condition.LeftFormula),
            RightValue = GetFormulaValue(_condition.RightFormula)
        });
    }

    private QueryConditionFormulaResult GetFormulaValue(Formula formula)
    {
        var result = _queryEvaluator.Evaluate(formula, Enumerable.Empty<IFilterProvider>(), _condition.Connection);
        // An error takes priority over any content, so the content is never inspected for a failed
        // evaluation.
        if (result.HasError)
        {
            return new QueryConditionFormulaResult
            {
                Text = ControlText.PivotTable_Error,
                Tooltip = result.ErrorMessage
            };
        }

        // A numeric value that is not a real number does not return here. If it is not null, it
        // falls through to the NaN result at the end.
        if (result.Content.HasNumericValue)
        {
            if (result.Content.IsRealNumber)
            {
                return new QueryConditionFormulaResult
                {
                    Text = result.Content.FormattedValue
                };
            }
        }

        if (result.Content.IsValueNull)
        {
            return new QueryConditionFormulaResult
            {
                Text = "-"
            };
        }

        // Reached for non-null content that is not a real number, for example a numeric value
        // failing IsRealNumber or a non-numeric value.
        return new QueryConditionFormulaResult
        {
            Text = ControlText.Label_NaN,
            Tooltip = ControlText.Tooltip_NaN
        };
    }
}

public class QueryConditionResultModel
{
    public QueryConditionFormulaResult LeftValue;
    public QueryConditionFormulaResult RightValue;
}

public class QueryConditionFormulaResult
{
    public string Text;
    public string Tooltip;
}
