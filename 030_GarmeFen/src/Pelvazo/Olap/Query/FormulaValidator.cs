/*
 * Checks whether a formula's components form valid MDX and records the outcome on the formula
 * itself through its FormulaValidated and Valid flags. Validate returns success at once for a
 * formula already validated and found valid. Otherwise Validation builds a simplified copy in
 * which each run of consecutive set or numeric-template parts becomes the number 1 and each
 * boolean template becomes the member false. It renders that copy to MDX through
 * AnalysisDomGenerator and MdxPrinter and parses the text. For boolean formulas it also runs a
 * test query against the cube. Each failing check sets Valid to false before it returns its error
 * report.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Collections;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Mdx.Parser;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Member = Pelvazo.Query.QueryParts.Member;
using static GarmeFen.Resources.Query.QueryText;

namespace Pelvazo.Olap.Query
{
    public class FormulaValidator
    {
        private readonly Formula _formula;

        public FormulaValidator(Formula formula)
        {
            _formula = formula;
        }

        public FormulaValidationReport Validate(ICubeConnectionInfo connection)
        {
            // Only the already-valid case skips the work, so a formula previously found invalid is
            // checked again in full.
            return _formula.FormulaValidated && _formula.Valid ? new FormulaValidationReport(true, string.Empty) : Validation(connection);
        }

        private FormulaValidationReport Validation(ICubeConnectionInfo connection)
        {
            // Set before any check, so the flag ends up true whether validation passes or fails.
            _formula.FormulaValidated = true;
            var tempFormula = new Formula(_formula.Type);
            // processedSet marks an open run of consecutive set or numeric-template parts, and
            // processedSetDimensionality collects the hierarchies used inside that run.
            var processedSet = false;
            var processedSetDimensionality = new List<string>();

            foreach (var queryPart in _formula.Components)
            {
                // The check looks at tempFormula rather than the source, so the preceding part is
                // the last one added to the copy.
                if (HasEqualNull(tempFormula, queryPart))
                {
                    _formula.Valid = false;
                    return new FormulaValidationReport(false, Error_FormulaComparisonToNull);
                }

                if (queryPart is ISetComponent || queryPart is NumericTemplateInstance)
                {
                    processedSet = true;

                    // A numeric template with no dimensionality counts as [Measures], so two such
                    // templates in the same run clash at the check below.
                    var setDimensionality = queryPart is NumericTemplateInstance && queryPart.Dimensionality.None()
                        ? "[Measures]".ToEnumerable()
                        : (IEnumerable<string>)queryPart.Dimensionality;

                    // Two parts in one run that share a hierarchy are rejected. For example, a run
                    // of a [Date] set followed by another [Date] set fails here.
                    if (processedSetDimensionality.Intersect(setDimensionality).Any())
                    {
                        _formula.Valid = false;
                        return new FormulaValidationReport(false, Error_InvalidFormula);
                    }

                    processedSetDimensionality.AddRange(setDimensionality);
                }
                else if (processedSet)
                {
                    // When a run ends, it collapses to a single literal 1 in the copy, and the
                    // current non-set part is then appended after it.
                    tempFormula.Add(QueryPart.ToQueryPart(1));
                    processedSet = false;
                    processedSetDimensionality.Clear();
                }

                if (queryPart is BooleanTemplateInstance)
                {
                    // Boolean templates become the member false, so the syntax can be checked
                    // without evaluating them.
                    tempFormula.Add(new Member("false"));
                }
                else if (!(queryPart is ISetComponent || queryPart is NumericTemplateInstance))
                {
                    tempFormula.Add(queryPart);
                }
            }

            // A run that reaches the last component still needs its closing literal 1.
            if (processedSet)
            {
                tempFormula.Add(QueryPart.ToQueryPart(1));
            }

            var analysisDomGenerator = new AnalysisDomGenerator(CubeDefinitionFactory.GetCubeDef(connection), new AnalysisQuery(), connection);
            var printer = new MdxPrinter();
            var result = string.Empty;

            try
            {
                // result keeps the printed MDX for the boolean test further down, and it stays
                // empty if GetMdx throws first.
                analysisDomGenerator.GetMdx(tempFormula).AcceptVisitor(printer);
                result = printer.Result;
                MdxParser.Compile(printer.Result);
            }
            catch (MdxParseException exception)
            {
                // Only parse exceptions raised from these two sources fail validation; any other
                // MdxParseException is swallowed and the later checks still run.
                if (exception.Source == "Pelvazo.Mdx.Parser" || exception.Source == "FSharp.Core")
                {
                    _formula.Valid = false;
                    return new FormulaValidationReport(false, Error_InvalidFormula);
                }
            }

            if (_formula.Type == FormulaType.Boolean)
            {
                var existQuery = "with member IsBoolean as " + result;
                // Doubling each closing bracket keeps the cube name inside one bracketed
                // identifier, and a null name yields [].
                existQuery = existQuery + " select IsBoolean on 0 from [" + (connection.CubeName ?? string.Empty).Replace("]", "]]") + "]";

                var dataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(connection);
                var cellset = dataManager.ExecuteTest(existQuery, string.Empty);
                
                // The formula is accepted only when the first returned cell exists and holds a
                // bool.
                if (cellset.Cells.Count == 0 || cellset.Cells[0] == null || !(cellset.Cells[0].Value is bool))
                {
                    _formula.Valid = false;
                    return new FormulaValidationReport(false, Error_InvalidFormula);
                }
            }

            _formula.Valid = true;
            return new FormulaValidationReport(true, string.Empty);
        }

        private static bool HasEqualNull(Formula validateFormula, IQueryPart queryPart)
        {
            // True when the current part is the Null system template and the last part already
            // copied is the Equal template, which means the formula compares something to Null.
            return queryPart.IsSystemTemplate(SystemResources.Null) && validateFormula.Components.Any() && validateFormula.Components.Last().IsSystemTemplate(SystemResources.Equal);
        }
    }
}
