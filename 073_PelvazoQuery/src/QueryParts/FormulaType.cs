using System;
using System.Xml.Serialization;
using Pelvazo.Localization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Localized; the first value, Boolean, is 0.
    /// </summary>
    [LocalizableEnum(typeof(QueryPartText))]
    public enum FormulaType { Boolean, Numeric, /* read by 030's query builders (another version's kinds); appended: */ MemberWithContext, SetWithContext, CustomFormula, /* KpiQueryBuilder's (another version's); appended: */ WhenTrueElse, /* 030 QueryConverter's template-field formulas (another version's); appended: */ NumericTemplate, QueryTemplate, /* 028's Web Forms query designer (template-field and placeholder formulas); appended: */ Constant, Expression, List, MeasureFormula, Member, SetFormula, Sum, Xml }
}
