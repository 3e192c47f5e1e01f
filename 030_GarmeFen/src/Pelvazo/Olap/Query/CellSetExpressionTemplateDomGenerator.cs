/*
 * Post-processes cell-set expression template text after parameter substitution. It may negate the
 * expression for sign flipping, then replaces opposite-axis tokens with MDX taken from the axis
 * facing the one the template instance sits on. The tokens are current tuple, default hierarchy,
 * pre-axis filters, post order, axis and final. When snapshot use is on and the instance holds a
 * value for a token, that value is used; otherwise the value comes from the live opposite axis.
 * Drill-through queries get only the final-axis token replaced and skip the base step that the
 * other path ends with.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Localization;
using GarmeFen.Resources;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using SetList = Pelvazo.Query.QueryParts.SetList;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace Pelvazo.Olap.Query
{
    public class CellSetExpressionTemplateDomGenerator : ExpressionTemplateDomGenerator
    {
        /// <summary>
        /// Held with its concrete type because this class reads its AnalysisQuery,
        /// UseOppositeAxisSnapshot, CubeDef, QueryDimensionality and AxisContext.
        /// </summary>
        private CellSetDomGenerator _cellSetDomGenerator;

        public CellSetExpressionTemplateDomGenerator(CellSetDomGenerator cellSetDomGenerator, MdxUserParameterPopulator userParameterPopulator)
            : base(cellSetDomGenerator, userParameterPopulator) => _cellSetDomGenerator = cellSetDomGenerator;

        protected override string PostSubstitutionReplaces(string expression, TypedTemplateInstance typedTemplateInstance, bool isSelectExpression)
        {
            // For drill-through, the opposite axis is found by where the instance's Guid sits, and
            // the result is returned without sign flipping, other token replacement or the base
            // class step.
            if (_cellSetDomGenerator.AnalysisQuery is DrillThroughAnalysisQuery)
            {
                return ReplaceOppositeAxisFinal(expression, typedTemplateInstance, _cellSetDomGenerator.AnalysisQuery);
            }
            // Negation applies only to non-blank select expressions whose instance Guid equals the
            // SourceQueryPartId of a sign-flipped member. The parentheses keep precedence: "a + b"
            // becomes "-1 * (a + b)", not "-1 * a + b".
            if (ResourceSwitch.SignFlipping.Enabled  & isSelectExpression && expression.IsNotEmptyOrWhiteSpace()
                && _cellSetDomGenerator.AnalysisQuery.SignFlips.OfType<QueryMember>().Any(m => m.SourceQueryPartId == typedTemplateInstance.Guid))
            {
                expression = "-1 * (" + expression + ")";
            }
            // A Columns context treats Rows as the opposite axis, and a Rows context treats
            // Columns as the opposite axis. When the context value is -1, the instance is looked
            // up by Guid on Columns first, then on Rows. If neither applies, no opposite-axis
            // tokens are replaced here.
            if (DomGen.AxisContext == AxisEnum.Columns
                || ((int) DomGen.AxisContext == -1
                && _cellSetDomGenerator.AnalysisQuery.FindQueryPart(AxisEnum.Columns, typedTemplateInstance.Guid) != null))
            {
                expression = ReplaceTemplateAxisFunctionMarkers(expression, typedTemplateInstance, _cellSetDomGenerator.AnalysisQuery, AxisEnum.Rows);
            }
            else if (DomGen.AxisContext == AxisEnum.Rows
                || ((int)DomGen.AxisContext == -1
                && _cellSetDomGenerator.AnalysisQuery.FindQueryPart(AxisEnum.Rows, typedTemplateInstance.Guid) != null))
            {
                expression = ReplaceTemplateAxisFunctionMarkers(expression, typedTemplateInstance, _cellSetDomGenerator.AnalysisQuery, AxisEnum.Columns);
            }
            return base.PostSubstitutionReplaces(expression, typedTemplateInstance, isSelectExpression);
        }

        /// <summary>
        /// Each token pattern is escaped so its characters match literally, ends with \b so a token
        /// is not matched inside a longer word, and matches regardless of case.
        /// </summary>
        private static readonly Regex _oppositeAxisCurrentTupleRegex = new Regex(Regex.Escape(TemplateTokens.OppositeAxisCurrentTuple) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex _oppositeAxisDefaultHierarchyRegex = new Regex(Regex.Escape(TemplateTokens.OppositeAxisDefaultHierarchy) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex _oppositeAxisRegex = new Regex(Regex.Escape(TemplateTokens.OppositeAxis) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex _oppositeAxisPreAxisFiltersRegex = new Regex(Regex.Escape(TemplateTokens.OppositeAxisPreAxisFilters) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex _oppositeAxisPostOrderRegex = new Regex(Regex.Escape(TemplateTokens.OppositeAxisPostOrder) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static readonly Regex _oppositeAxisFinalRegex = new Regex(Regex.Escape(TemplateTokens.OppositeAxisFinal) + @"\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private string ReplaceTemplateAxisFunctionMarkers(string expression, TypedTemplateInstance typedTemplateInstance, AnalysisQuery analysisQuery,
            AxisEnum oppositeAxisEnum)
        {
            // Axes is indexed by the enum's integer value; ElementAtOrDefault gives null when
            // there are fewer axes. An existing axis with no sets also counts as empty.
            var oppositeAxis = analysisQuery.Axes.ElementAtOrDefault((int) oppositeAxisEnum);
            var emptyOppositeAxis = oppositeAxis == null || oppositeAxis.Sets.Sets.None();
            if (_oppositeAxisCurrentTupleRegex.IsMatch(expression))
            {
                // The snapshot is used only when snapshot use is enabled and the instance holds a
                // value for this token. Otherwise the live opposite axis is used.
                if (_cellSetDomGenerator.UseOppositeAxisSnapshot
                    && typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisCurrentTuple) != null)
                {
                    // The snapshot form, like the live form below, wraps each hierarchy's
                    // CurrentMember list in parentheses as a tuple.
                    expression = _oppositeAxisCurrentTupleRegex.Replace(expression,
                        "(" + ((Tuple) typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisCurrentTuple)).Dimensionality
                        .Select(h => h + ".CurrentMember").Join(",") + ")");
                }
                else if (!emptyOppositeAxis)
                {
                    // For example, a dimensionality of [Product].[Category] and [Date].[Year]
                    // gives "([Product].[Category].CurrentMember,[Date].[Year].CurrentMember)".
                    var hierarchiesAsCurrentMember = "(" + oppositeAxis.Sets.Dimensionality.Select(hierarchy => hierarchy + ".CurrentMember").Join(",") + ")";
                    expression = _oppositeAxisCurrentTupleRegex.Replace(expression, hierarchiesAsCurrentMember);
                }
                else
                {
                    // With no snapshot value and an empty opposite axis, the token cannot be
                    // resolved, so the query part with this Guid is reported with a MissingField
                    // error.
                    throw new QueryPartDiagnosisException(typedTemplateInstance.Guid,
                        "Opposite-axis MDX token without an opposite axis", GarmeFen.Resources.Query.QueryText.Error_OppositeIsRequired, Pelvazo.Query.QueryText.Error_Query)
                    {
                        ErrorCode = OlapErrorCode.MissingField
                    };
                }
            }
            // Resolved from the snapshot hierarchy's UniqueName, or else from the first hierarchy
            // of the opposite axis. It fails in the same way when the axis is empty or has no
            // hierarchies.
            if (_oppositeAxisDefaultHierarchyRegex.IsMatch(expression))
            {
                if (_cellSetDomGenerator.UseOppositeAxisSnapshot
                    && typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisDefaultHierarchy) != null)
                {
                    expression = _oppositeAxisDefaultHierarchyRegex.Replace(expression,
                        ((Hierarchy) typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisDefaultHierarchy)).UniqueName);
                }
                else if (!emptyOppositeAxis
                    && oppositeAxis.Sets.Dimensionality.Any())
                {
                    expression = _oppositeAxisDefaultHierarchyRegex.Replace(expression,
                        oppositeAxis.Sets.Dimensionality[0]);
                }
                else
                {
                    throw new QueryPartDiagnosisException(typedTemplateInstance.Guid,
                        "Opposite-axis default hierarchy MDX token without an opposite axis", GarmeFen.Resources.Query.QueryText.Error_OppositeIsRequired, Pelvazo.Query.QueryText.Error_Query)
                    {
                        ErrorCode = OlapErrorCode.MissingField
                    };
                }
            }
            // The remaining four tokens are handled after the two above, on the text those
            // replacements produced.
            expression = ReplaceOppositeAxisFunctionMarkers(expression, typedTemplateInstance, analysisQuery, oppositeAxis, emptyOppositeAxis);
            return expression;
        }

        private string ReplaceOppositeAxisFunctionMarkers(string expression, TypedTemplateInstance typedTemplateInstance, AnalysisQuery analysisQuery,
            Axis oppositeAxis, bool emptyOppositeAxis)
        {
            // Each step receives the previous step's output, in the order pre-axis filters, post
            // order, axis, final.
            expression = ReplaceOppositeAxisPreAxisFilters(expression, typedTemplateInstance, analysisQuery, oppositeAxis, emptyOppositeAxis);
            expression = ReplaceOppositeAxisPostOrder(expression, typedTemplateInstance, analysisQuery, oppositeAxis, emptyOppositeAxis);
            expression = ReplaceOppositeAxis(expression, typedTemplateInstance, analysisQuery, oppositeAxis, emptyOppositeAxis);
            expression = ReplaceOppositeAxisFinal(expression, oppositeAxis);
            return expression;
        }

        private string ReplaceOppositeAxisPreAxisFilters(string expression, TypedTemplateInstance typedTemplateInstance,
            AnalysisQuery analysisQuery, Axis oppositeAxis, bool emptyOppositeAxis)
        {
            if (_oppositeAxisPreAxisFiltersRegex.IsMatch(expression))
            {
                if (_cellSetDomGenerator.UseOppositeAxisSnapshot
                    && typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisPreAxisFilters) != null)
                {
                    // The stored query part is turned into an MDX object graph by the cell-set
                    // generator, and the printed text replaces every match.
                    var graph = ((IQueryPart) typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisPreAxisFilters)).Accept(_cellSetDomGenerator);
                    var writer = new MdxPrinter();
                    graph.AcceptVisitor(writer);
                    expression = _oppositeAxisPreAxisFiltersRegex.Replace(expression, writer.Result);
                }
                else if (!emptyOppositeAxis)
                {
                    // The opposite axis's sets are wrapped in a custom set. Of that axis's
                    // template instances, only those whose template is an ordered-set
                    // ExpressionTemplate are carried over. With an empty axis and no snapshot
                    // value, the token stays in the text.
                    var setListWrapper = QueryPart.WrapInCustomSet(new SetList(oppositeAxis.Sets.Sets), new LocalizableString("AxisPreAxisFilters"));
                    setListWrapper.TemplateInstances.AddRange(oppositeAxis.TemplateInstances.Where(ti =>
                        ti.IfIs((TypedTemplateInstance tt) => tt.TemplateResource.IfIs((ExpressionTemplate et) => et.OrderedSet))));
                    // Columns maps to Rows and Rows maps to Columns; any other context is kept.
                    // The set is generated inside a scope carrying that context, and the scope is
                    // disposed once the MDX is printed.
                    var oppositeAxisEnum = _cellSetDomGenerator.AxisContext == AxisEnum.Columns ? AxisEnum.Rows : _cellSetDomGenerator.AxisContext == AxisEnum.Rows ? AxisEnum.Columns : _cellSetDomGenerator.AxisContext;
                    using (_cellSetDomGenerator.NewDomGeneratorScope(axisContext: oppositeAxisEnum))
                    {
                        var graph = setListWrapper.Accept(_cellSetDomGenerator);
                        var writer = new MdxPrinter();
                        graph.AcceptVisitor(writer);
                        var oppositePreAxisFiltersMdx = writer.Result;
                        expression = _oppositeAxisPreAxisFiltersRegex.Replace(expression, oppositePreAxisFiltersMdx);
                    }
                }
            }
            return expression;
        }

        private string ReplaceOppositeAxisPostOrder(string expression, TypedTemplateInstance typedTemplateInstance, AnalysisQuery analysisQuery,
            Axis oppositeAxis, bool emptyOppositeAxis)
        {
            if (_oppositeAxisPostOrderRegex.IsMatch(expression))
            {
                if (_cellSetDomGenerator.UseOppositeAxisSnapshot
                    && typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisPostOrder) != null)
                {
                    var graph = ((IQueryPart) typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxisPostOrder)).Accept(_cellSetDomGenerator);
                    var writer = new MdxPrinter();
                    graph.AcceptVisitor(writer);
                    expression = _oppositeAxisPostOrderRegex.Replace(expression, writer.Result);
                }
                else
                {
                    // GetOppositeAxisPostOrderMdx also covers an empty opposite axis, so this
                    // token is always replaced.
                    expression = _oppositeAxisPostOrderRegex.Replace(expression, 
                        GetOppositeAxisPostOrderMdx(analysisQuery, oppositeAxis, emptyOppositeAxis));
                }
            }
            return expression;
        }

        private string ReplaceOppositeAxis(string expression, TypedTemplateInstance typedTemplateInstance, AnalysisQuery analysisQuery,
            Axis oppositeAxis, bool emptyOppositeAxis)
        {
            if (_oppositeAxisRegex.IsMatch(expression))
            {
                if (_cellSetDomGenerator.UseOppositeAxisSnapshot
                    && typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxis) != null)
                {
                    var graph = ((IQueryPart) typedTemplateInstance.GetInstanceValue(TemplateTokens.OppositeAxis)).Accept(_cellSetDomGenerator);
                    var writer = new MdxPrinter();
                    graph.AcceptVisitor(writer);
                    expression = _oppositeAxisRegex.Replace(expression, writer.Result);
                }
                else
                {
                    expression = _oppositeAxisRegex.Replace(expression,
                        GetOppositeAxisMdx(analysisQuery, oppositeAxis, emptyOppositeAxis));
                }
            }
            return expression;
        }

        private string GetOppositeAxisMdx(AnalysisQuery analysisQuery, Axis oppositeAxis, bool emptyOppositeAxis)
        {
            if (emptyOppositeAxis)
            {
                return GetDefaultedOppositeAxisMdx(analysisQuery);
            }
            // A bracketed name is formed from the axis's default-culture name, a colon and the
            // generator's bracketed axis Guid. For example, an axis named Rows gives "[Rows:" +
            // bracketed Guid + "]".
            return "[" + oppositeAxis.Name.DefaultCultureValue + ":" + DomGenerator.ToBracketedString(DomGenerator.AxisGuid) + "]";
        }

        private string GetOppositeAxisPostOrderMdx(AnalysisQuery analysisQuery, Axis oppositeAxis, bool emptyOppositeAxis)
        {
            if (emptyOppositeAxis)
            {
                return GetDefaultedOppositeAxisMdx(analysisQuery);
            }
            // This is the same form as GetOppositeAxisMdx with "PostOrder" appended to the axis
            // name, for example "[RowsPostOrder:" + bracketed Guid + "]".
            return "[" + oppositeAxis.Name.DefaultCultureValue + "PostOrder:" + DomGenerator.ToBracketedString(DomGenerator.AxisGuid) + "]";
        }

        private string GetDefaultedOppositeAxisMdx(AnalysisQuery analysisQuery)
        {
            // The fallback collects the hierarchies of the filters and of the first axis. If
            // [Measures] is among them, or the cube gives no default related measure, the result
            // is the DefaultMember of the first non-matching hierarchy. Otherwise the measure is
            // returned as a one-member set, for example "{[Measures].[Sales]}".
            var wholeAxis = GetWholeQueryDimensionality(analysisQuery.Axes.First());
            var defaultRelatedMeasure = _cellSetDomGenerator.CubeDef.GetDefaultRelatedMeasure(_cellSetDomGenerator.QueryDimensionality.ToArray());
            if (wholeAxis.Contains("[Measures]") || defaultRelatedMeasure == null)
            {
                return FirstNonMatchingHierarchy(wholeAxis) + ".DefaultMember";
            }

            return "{" + defaultRelatedMeasure.UniqueName + "}";
        }

        private string FirstNonMatchingHierarchy(IEnumerable<string> wholeQueryDimensionality)
        {
            return _cellSetDomGenerator.CubeDef.GetFirstNonMatchingHierarchy(wholeQueryDimensionality);
        }

        private ISet<string> GetWholeQueryDimensionality(Axis currentAxis)
        {
            // The axis's set list is appended after the filters, and the hash set drops repeated
            // hierarchy names. Contains("[Measures]") in the caller is an exact string match.
            return DomGen.Filters.Append(currentAxis.Sets).SelectMany(qp => qp.Dimensionality).ToHashSet();
        }

        private static string ReplaceOppositeAxisFinal(string expression, TypedTemplateInstance typedTemplateInstance, AnalysisQuery analysisQuery)
        {
            // If the instance's Guid is on Columns, the opposite axis is RowsAxis; if it is on
            // Rows, the opposite axis is ColumnsAxis. Otherwise the expression is returned
            // unchanged.
            var oppositeAxis = analysisQuery.FindQueryPart(AxisEnum.Columns, typedTemplateInstance.Guid) != null
                ? analysisQuery.RowsAxis
                : analysisQuery.FindQueryPart(AxisEnum.Rows, typedTemplateInstance.Guid) != null
                    ? analysisQuery.ColumnsAxis
                    : null;
            if (oppositeAxis == null)
            {
                return expression;
            }
            return ReplaceOppositeAxisFinal(expression, oppositeAxis);
        }

        private static string ReplaceOppositeAxisFinal(string expression, Axis oppositeAxis)
        {
            // The evaluator's return value is inserted as-is, without $-substitution processing,
            // and AxisFinalUniqueName runs once per match.
            return _oppositeAxisFinalRegex.Replace(expression, match => CellSetDomGenerator.AxisFinalUniqueName(oppositeAxis));
        }
    }
}
