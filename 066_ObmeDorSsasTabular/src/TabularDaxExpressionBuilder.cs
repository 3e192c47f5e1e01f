using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Text;
using Tuple = Pelvazo.Query.QueryParts.Tuple;
using Hierarchy = Microsoft.AnalysisServices.Tabular.Hierarchy;
using Level = Microsoft.AnalysisServices.Tabular.Level;

namespace ObmeDor.Ssas.Tabular;

/// <summary>
/// Converts Pelvazo-A86 <see cref="PelvazoCalculatedMember"/> instances into DAX expressions
/// that can be set on a tabular measure's <c>Expression</c> property.
/// </summary>
/// <remarks>
/// Only a subset of Pelvazo-A86 functionality is supported. Formulas may contain member references,
/// operators, and <see cref="NumericTemplateInstance"/> of the types <see cref="SystemResources.Sum"/>,
/// <see cref="SystemResources.MappingCalculation"/>, and <see cref="SystemResources.CustomFormula"/>.
/// Any other template instances or unsupported query parts will throw
/// <see cref="NotSupportedException"/>.
/// </remarks>
public class TabularDaxExpressionBuilder
{
    private record LevelFilter(string Table, string Column, string Key, DataType DataType);
    private record MemberLevelFilters(List<LevelFilter> Filters);

    private static readonly HashSet<string> AllowedOperators =
        ["+", "-", "*", "/"];

    private static readonly HashSet<Guid> AllowedFunctions =
        [SystemResources.Sum, SystemResources.MappingCalculation, SystemResources.CustomFormula];

    // Matches "&[key]" segments that carry the actual member key value.
    private static readonly Regex _keySegmentRegex =
        new(@"&\[([^\]]*)\]", RegexOptions.Compiled);

    // Matches non-key-segment bracket elements (dimension name, hierarchy name, and
    // level name for multi-level hierarchies in the unique name).
    private static readonly Regex _pathElementRegex =
        new(@"(?<!&)\[([^\]]*)\]", RegexOptions.Compiled);

    private Model _tabularModel;

    public TabularDaxExpressionBuilder(Model tabularModel)
    {
        _tabularModel = tabularModel;
    }

    /// <summary>
    /// Converts a PelvazoCalculatedMember (Pelvazo-A86) to a DAX expression string
    /// suitable for setting on a tabular measure's Expression property.
    /// </summary>
    public string Build(PelvazoCalculatedMember resource) => Build(resource.Formula);

    /// <summary>
    /// Converts a Pelvazo-A86 <see cref="Formula"/> to a DAX expression string.
    /// </summary>
    public string Build(Formula formula) => BuildFormula(formula);

    private string BuildFormula(Formula formula)
    {
        StringBuilder sb = new();
        // Consecutive member references between operators collect here and are flushed into one
        // CALCULATE, so adjacent members combine as filters of the same measure evaluation instead
        // of being separate terms.
        List<ISetComponent> pendingSetComponents = [];

        foreach (IQueryPart component in formula.Components)
        {
            // A nested formula with operators is wrapped in parentheses to keep its precedence;
            // one without operators is a plain member and falls through to the set-component
            // branch below.
            if (component is FormulaMember fm && ContainsOperators(fm.Formula))
            {
                // Pending members are flushed before each non-member part so that output order
                // matches component order.
                FlushPending(sb, pendingSetComponents);
                sb.Append('(');
                sb.Append(BuildFormula(fm.Formula));
                sb.Append(')');
            }
            else if (component is NumericTemplateInstance numTemplate)
            {
                ValidateAllowedFunction(numTemplate);
                FlushPending(sb, pendingSetComponents);

                if (numTemplate.DefaultFieldInstanceValue is FormulaMember innerFm)
                {
                    sb.Append(ContainsOperators(innerFm.Formula)
                        ? "(" + BuildFormula(innerFm.Formula) + ")"
                        : BuildFormula(innerFm.Formula));
                }
                else if (numTemplate.DefaultFieldInstanceValue is SetList innerSetList)
                {
                    sb.Append(BuildCalculateForSetList(innerSetList));
                }
                else
                {
                    throw new System.NotSupportedException(
                        $"NumericTemplateInstance default field value type '{numTemplate.DefaultFieldInstanceValue?.GetType().Name ?? "null"}' is not supported for DAX conversion.");
                }
            }
            else if (component is ISetComponent setComponent)
            {
                pendingSetComponents.Add(setComponent);
            }
            else if (component is OperatorTemplateInstance opTemplate)
            {
                FlushPending(sb, pendingSetComponents);
                string op = opTemplate.TemplateInstance.TemplateResource.ResourceForRead.SelectExpressionWithPrecedence;
                if (!AllowedOperators.Contains(op))
                {
                    throw new System.NotSupportedException(
                        $"Operator '{op}' is not supported for DAX conversion. Allowed operators: {string.Join(", ", AllowedOperators)}");
                }
                sb.Append(' ');
                sb.Append(op);
                sb.Append(' ');
            }
            else
            {
                throw new System.NotSupportedException(
                    $"Formula component type '{component.GetType().Name}' is not supported for DAX conversion.");
            }
        }

        // Members that end the formula are still pending here and must be flushed before
        // returning.
        FlushPending(sb, pendingSetComponents);
        // Trim removes the spaces put around an operator when it is the first or last component.
        return sb.ToString().Trim();
    }

    /// <summary>
    /// Functions are checked by template resource Id; the message shows the instance type name, not
    /// the function.
    /// </summary>
    private void ValidateAllowedFunction(TypedTemplateInstance instance)
    {
        if (!AllowedFunctions.Contains(instance.TemplateResourceReference.Id))
        {
            throw new NotSupportedException(
                $"Template function '{instance.GetType().Name}' is not supported for DAX conversion.");
        }
    }

    /// <summary>
    /// Returns <c>true</c> if the given formula contains any operator template instances,
    /// which signals that parenthesis are required when the formula is used inline.
    /// </summary>
    private bool ContainsOperators(Formula formula)
    {
        foreach (IQueryPart component in formula.Components)
        {
            if (component is OperatorTemplateInstance)
            {
                return true;
            }
            if (component is FormulaMember nestedFm && ContainsOperators(nestedFm.Formula))
            {
                return true;
            }
            if (component is NumericTemplateInstance numTemplate && numTemplate.DefaultFieldInstanceValue is FormulaMember defaultFm && ContainsOperators(defaultFm.Formula))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Flushes any accumulated set components into a single CALCULATE and appends it to the builder.
    /// </summary>
    private void FlushPending(StringBuilder sb, List<ISetComponent> pending)
    {
        if (pending.Count == 0)
        {
            return;
        }

        AppendCalculate(sb, pending.SelectMany(GetFilters));
        pending.Clear();
    }

    private string BuildCalculateForSetList(SetList setList)
    {
        StringBuilder sb = new();
        AppendCalculate(sb, GetFiltersForSetList(setList));

        return sb.ToString();
    }

    private static void AppendCalculate(StringBuilder sb, IEnumerable<string> filters)
    {
        // SELECTEDMEASURE keeps the output measure-agnostic: the filters apply to whichever
        // measure the expression is evaluated against. With no filters the result is a bare
        // CALCULATE(SELECTEDMEASURE()).
        sb.Append("CALCULATE(\n    SELECTEDMEASURE()");
        foreach (string f in filters)
        {
            sb.Append(",\n    ");
            sb.Append(f);
        }
        sb.Append("\n)");
    }

    private IEnumerable<string> GetFilters(ISetComponent component) => component switch
    {
        Member member when member.TemplateInstances?.Count == 0 => GetFiltersForUniqueName(member.UniqueName),
        Member member => throw new NotSupportedException("Members with template instances are not supported for DAX conversion."),
        FormulaMember fm => GetFiltersForFormulaMember(fm),
        Tuple tuple => tuple.Members.SelectMany(GetFilters),
        _ => throw new System.NotSupportedException($"Set component type '{component.GetType().Name}' is not supported for DAX conversion."),
    };

    private IEnumerable<string> GetFiltersForFormulaMember(FormulaMember fm) =>
        fm.Formula.Components.SelectMany(component => component switch
        {
            ISetComponent sc => GetFilters(sc),
            NumericTemplateInstance numTemplate => GetFiltersForNumericTemplate(numTemplate),
            _ => throw new System.NotSupportedException($"Unsupported component '{component.GetType().Name}' inside member formula. Only member references are supported for DAX filter conversion."),
        });

    private IEnumerable<string> GetFiltersForNumericTemplate(NumericTemplateInstance numTemplate)
    {
        ValidateAllowedFunction(numTemplate);

        if (numTemplate.DefaultFieldInstanceValue is FormulaMember fm)
        {
            return GetFiltersForFormulaMember(fm);
        }

        if (numTemplate.DefaultFieldInstanceValue is SetList setList)
        {
            return GetFiltersForSetList(setList);
        }

        throw new NotSupportedException(
            $"NumericTemplateInstance default field value type '{numTemplate.DefaultFieldInstanceValue?.GetType().Name ?? "null"}' is not supported for DAX conversion.");
    }

    private IEnumerable<string> GetFiltersForSetList(SetList setList)
    {
        // An empty set list adds no filters and skips the hierarchy check.
        if (setList.Sets.Count == 0)
        {
            return [];
        }

        if (!setList.Dimensionality.IsSingular())
        {
            throw new System.NotSupportedException("SetList must span exactly one hierarchy for DAX filter conversion.");
        }

        List<MemberLevelFilters> allLevelFilters = setList.Sets
            .SelectMany(GetLevelFiltersForSet)
            .ToList();

        if (allLevelFilters.Count == 0)
        {
            return [];
        }

        // A single member needs no per-level merging and keeps its own equality filters.
        if (allLevelFilters.Count == 1)
        {
            return FormatLevelFilters(allLevelFilters[0]);
        }

        // Every member must have the same number of keys so that level indexes line up across
        // members when their keys are combined per level below.
        int levelCount = allLevelFilters[0].Filters.Count;
        if (allLevelFilters.Any(f => f.Filters.Count != levelCount))
        {
            throw new NotSupportedException("SetList members have different level depths and cannot be combined into a single DAX filter.");
        }

        // The table comes from the first member only; the single-hierarchy check above is what
        // lets it stand for all members.
        string tableName = allLevelFilters[0].Filters[0].Table;

        // When more than one level differs, per-level lists would admit key combinations that are
        // not in the set, so the exact key tuples are applied to the level columns together.
        int differingLevels = Enumerable.Range(0, levelCount)
            .Count(level => allLevelFilters.Select(lf => lf.Filters[level].Key).Distinct().Count() > 1);
        if (differingLevels > 1)
        {
            string tuples = string.Join(", ", allLevelFilters
                .Select(lf => "(" + string.Join(", ", lf.Filters.Select(x => FormatValue(x.Key, x.DataType))) + ")")
                .Distinct());
            string columns = string.Join(", ", allLevelFilters[0].Filters.Select(x => FormatColumn(tableName, x.Column)));
            return ["TREATAS({" + tuples + "}, " + columns + ")"];
        }

        // One filter per level: a level where every member shares a key gets "=", otherwise the
        // distinct keys form an IN list. Example: keys 2024&[Q1] and 2024&[Q2] give Year = 2024
        // and Quarter IN {"Q1", "Q2"}; with at most one differing level this matches the exact
        // member set.
        return allLevelFilters[0].Filters.Select((f, level) =>
        {
            string[] distinctKeys = allLevelFilters.Select(lf => lf.Filters[level].Key).Distinct().ToArray();
            if (distinctKeys.Length == 1)
            {
                return FormatColumn(tableName, f.Column) + " = " + FormatValue(distinctKeys[0], f.DataType);
            }

            string inValues = string.Join(", ", distinctKeys.Select(k => FormatValue(k, f.DataType)));

            return FormatColumn(tableName, f.Column) + " IN {" + inValues + "}";
        });
    }

    /// <summary>
    /// Extracts MemberLevelFilters from a single ISet. Handles:
    /// - <see cref="SetComponentContainerSet"/> with a Member that has no template instances
    /// - <see cref="SetTemplateInstance"/> whose DefaultFieldInstanceValue is a <see cref="SetList"/>
    /// </summary>
    private IEnumerable<MemberLevelFilters> GetLevelFiltersForSet(ISet set)
    {
        if (set is SetComponentContainerSet container)
        {
            // Only plain members without template instances can be turned into level filters; a
            // null TemplateInstances collection is rejected as well.
            if (container.Member.Value is Member member && member.TemplateInstances?.Count == 0)
            {
                return [GetLevelFilters(member.UniqueName)];
            }

            throw new System.NotSupportedException(
                $"SetComponentContainerSet contains unsupported member type '{container.Member.Value?.GetType().Name ?? "null"}' for DAX filter conversion.");
        }

        if (set is SetTemplateInstance setTemplate)
        {
            if (setTemplate.DefaultFieldInstanceValue is not SetList innerSetList)
            {
                throw new System.NotSupportedException(
                    $"SetTemplateInstance '{setTemplate.Name}' has unsupported default field value type '{setTemplate.DefaultFieldInstanceValue?.GetType().Name ?? "null"}' for DAX filter conversion.");
            }

            // A nested set list is flattened recursively, so its members merge with those of the
            // outer list.
            return innerSetList.Sets.SelectMany(GetLevelFiltersForSet);
        }

        throw new System.NotSupportedException(
            $"Set type '{set.GetType().Name}' in SetList is not supported for DAX filter conversion.");
    }

    private IEnumerable<string> GetFiltersForUniqueName(string uniqueName)
    {
        return FormatLevelFilters(GetLevelFilters(uniqueName));
    }

    private static IEnumerable<string> FormatLevelFilters(MemberLevelFilters levelFilters)
    {
        return levelFilters.Filters.Select(f => FormatColumn(f.Table, f.Column) + " = " + FormatValue(f.Key, f.DataType));
    }

    private static string FormatColumn(string table, string column)
    {
        // Single quotes in table names and closing brackets in column names are doubled, the DAX
        // escape for quoted identifiers.
        return "'" + table.EscapeByDoubling("'") + "'" + "[" + column.EscapeByDoubling(@"]") + "]";
    }

    private static string FormatValue(string key, DataType dataType)
    {
        // Honour the column's DataType instead of inferring the literal
        // from the textual form of the key.
        switch (dataType)
        {
            case DataType.String:
                return "\"" + key.EscapeByDoubling("\"") + "\"";
            case DataType.Int64:
                // An Int64 key that does not parse is emitted quoted rather than rejected, unlike
                // the Double and Decimal cases, which throw.
                if (long.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
                {
                    return key;
                }
                return "\"" + key.EscapeByDoubling("\"") + "\"";
            case DataType.Double:
                // The invariant culture with NumberStyles.Float matches the period decimal
                // separator of DAX, so the key text can be emitted unchanged, for example "12.5".
                if (double.TryParse(key, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    return key;
                }
                throw new NotSupportedException(
                    $"Cannot convert member key '{key}' to a numeric DAX literal for column of type {dataType}.");
            case DataType.Decimal:
                if (decimal.TryParse(key, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    return key;
                }
                throw new NotSupportedException(
                    $"Cannot convert member key '{key}' to a numeric DAX literal for column of type {dataType}.");
            case DataType.Boolean:
                // bool.TryParse accepts "True" or "False" in any letter case.
                if (bool.TryParse(key, out bool boolValue))
                {
                    return boolValue ? "TRUE" : "FALSE";
                }
                throw new NotSupportedException(
                    $"Cannot convert member key '{key}' to a boolean DAX literal; expected 'True' or 'False'.");
            default:
                // All other data types use the quoted string form of the key.
                return "\"" + key.EscapeByDoubling("\"") + "\"";
        }
    }

    private MemberLevelFilters GetLevelFilters(string uniqueName)
    {
        // Extract keys from &[key] segments and path elements separately.
        // Unique name format: [dim].[hierarchy](.[level]?)(&[key])+
        List<string> keys = _keySegmentRegex
            .Matches(uniqueName)
            .Cast<Match>()
            .Select(m => m.Groups[1].Value)
            .ToList();

        List<string> pathElements = _pathElementRegex
            .Matches(uniqueName)
            .Cast<Match>()
            .Select(m => m.Groups[1].Value)
            .ToList();

        // First element is the dimension (table) name; second is the hierarchy name.
        // Multi-level hierarchies have a third: the level name.
        if (pathElements.Count < 2 || keys.Count == 0)
        {
            throw new System.NotSupportedException(
                $"Cannot convert member to DAX filter: '{uniqueName}'. Expected dimension, hierarchy, and at least one key segment.");
        }

        string tableName = pathElements[0];
        string hierarchyName = pathElements[1];

        // The first path element is used directly as the model table name and the second as a
        // hierarchy in that table; a missing table or hierarchy throws InvalidOperationException
        // rather than NotSupportedException.
        Hierarchy hierarchy = (_tabularModel.Tables.Find(tableName)
            ?? throw new System.InvalidOperationException(
                $"Table '{tableName}' not found in the tabular model.")).Hierarchies.Find(hierarchyName)
            ?? throw new System.InvalidOperationException(
                $"Hierarchy '{hierarchyName}' not found in table '{tableName}'.");

        // Levels are sorted by Ordinal so that index i lines up with the i-th key from root to
        // leaf.
        List<Level> levels = hierarchy.Levels.OrderBy(l => l.Ordinal).ToList();

        // Keys appear in hierarchy order (root → leaf):
        //   - &[leaf]                        for a one-level hierarchy
        //   - &[level1]&[level2]...&[leaf]   for a multi-level hierarchy
        // Pair each key with the level at the same index. Levels beyond the last key
        // are not constrained.
        List<LevelFilter> filters = keys.Select((key, i) =>
        {
            // More keys than levels means the unique name does not fit this hierarchy.
            if (i >= levels.Count)
            {
                throw new System.InvalidOperationException(
                    $"Key segment index {i} exceeds level count ({levels.Count}) for hierarchy '{hierarchyName}'.");
            }

            Column column = levels[i].Column;

            // The column's DataType is carried along so that FormatValue can choose the literal
            // form of the key.
            return new LevelFilter(tableName, column.Name, key, column.DataType);
        }).ToList();

        return new MemberLevelFilters(filters);
    }
}
