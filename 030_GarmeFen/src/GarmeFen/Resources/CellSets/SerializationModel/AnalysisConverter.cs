using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.CellSets.ExpandCollapses;
using GarmeFen.Resources.CellSets.SerializationModel;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Registered as one shared instance under the class and both converter interfaces, so every
    /// resolution of either interface returns this same object.
    /// </summary>
    [SingleInstance(As = new[] { typeof(AnalysisConverter), typeof(IDomainResourceConverter<CellSets.Analysis>), typeof(ISerializationResourceConverter<Analysis>) })]
    public class AnalysisConverter : IDomainResourceConverter<CellSets.Analysis>, ISerializationResourceConverter<Analysis>
    {
        // Connection converter from the constructor; ApplyAnalysisDomainProperties uses it to
        // apply resource properties and to get the cube definition for name lookups.
        private CubeConnectionConverter cba;

        public AnalysisConverter(CubeConnectionConverter cubeConnectionConverter)
        {
            cba = cubeConnectionConverter;
        }

        // Interface entry point; passes default query options to the static conversion.
        public Core.Resources.SerializationModels.Resource ToSerialized(CellSets.Analysis domain)
        {
            return ToSerializedAnalysis(domain);
        }

        // Per-axis domain lists are read with ElementAtOrDefault plus EmptyIfNull, so a missing
        // axis entry becomes an empty array rather than an error. Expanded arrays list member and
        // level expansions first, then subtotal tuples with only Subtotal set. Collapsed arrays
        // list members, then SubtotalHierarchy entries, then Subtotal tuples. Summaries cross
        // over: ColumnSummaries is read from the rows axis, and ApplyAnalysisDomainProperties
        // writes it back to the rows axis, so each axis keeps its summaries on a round trip.
        public static Analysis ToSerializedAnalysis(CellSets.Analysis domain, QuerySerializationOptions queryOptions = default)
            => CellSetResourceConversion.WithCellSetSerializationProperties(
                new Analysis
                {
                    Slicers = SlicersConversion.ToSerializedSlicer(domain.Slicers,
                        domain.Connection.Key(), domain.ShowSlicersInline, queryOptions),
                    Filters = QueryConverter.ToSerializedSets(domain.Filters.ForConnection(domain.Connection.Key()), queryOptions),
                    Columns = QueryConverter.ToSerializedAxis(domain.AnalysisQuery.ColumnsAxis, queryOptions),
                    Rows = QueryConverter.ToSerializedAxis(domain.AnalysisQuery.RowsAxis, queryOptions),
                    ConditionalFormatting = QueryConverter.ToSerializedCalculations(domain.AnalysisQuery.FormattingCalculations, queryOptions),
                    CellCalculations = QueryConverter.ToSerializedCalculations(domain.AnalysisQuery.Calculations, queryOptions),
                    SignFlips = domain.AnalysisQuery.SignFlips.ToSortedSet(m => OlapResourceConversion.ToSerializedUniqueName(m.UniqueName)),
                    ExpandedColumns = domain.Expansions.ElementAtOrDefault(0).EmptyIfNull().Select(Expansion)
                        .Concat(domain.Query.ColumnsAxis.ExpandsList.Select(e => new Expansion { Subtotal = OlapResourceConversion.ToSerializedUniqueNames(e) }))
                        .ToArray(),
                    ExpandedRows = domain.Expansions.ElementAtOrDefault(1).EmptyIfNull().Select(Expansion)
                        .Concat(domain.Query.RowsAxis.ExpandsList.Select(e => new Expansion { Subtotal = OlapResourceConversion.ToSerializedUniqueNames(e) }))
                        .ToArray(),
                    CollapsedColumns = domain.CollapsedMembers.ElementAtOrDefault(0).EmptyIfNull()
                        .Select(member => new Collapse { Member = OlapResourceConversion.ToSerializedUniqueName(member.UniqueName) })
                        .Concat(domain.Query.ColumnsAxis.CollapsedHierarchies.Select(h => new Collapse { SubtotalHierarchy = h.UniqueName }))
                        .Concat(domain.Query.ColumnsAxis.CollapsesList.Select(c => new Collapse { Subtotal = OlapResourceConversion.ToSerializedUniqueNames(c) }))
                        .ToArray(),
                    CollapsedRows = domain.CollapsedMembers.ElementAtOrDefault(1).EmptyIfNull()
                        .Select(member => new Collapse { Member = OlapResourceConversion.ToSerializedUniqueName(member.UniqueName) })
                        .Concat(domain.Query.RowsAxis.CollapsedHierarchies.Select(h => new Collapse { SubtotalHierarchy = h.UniqueName }))
                        .Concat(domain.Query.RowsAxis.CollapsesList.Select(c => new Collapse { Subtotal = OlapResourceConversion.ToSerializedUniqueNames(c) }))
                        .ToArray(),
                    HiddenColumns = HiddenMembers(domain, 0),
                    HiddenRows = HiddenMembers(domain, 1),
                    BreakHierarchy = domain.BreakHierarchy,
                    ParentPosition = domain.AggregatePosition,
                    DrillTargets = domain.DrillTargets.Select(t => ResourceReferenceConverter.ToSerializedReference(t)).ToArray(),
                    NoDefaultDetailReportDrillThrough = !domain.DefaultDetailReportDrillThrough,
                    HiddenExpandCollapses = domain.SuppressedExpansionHierarchies.ToSortedSet(h => new HiddenExpandCollapse { Hierarchy = h.UniqueName }),
                    HiddenSubtotals = domain.Query.Axes.SelectMany(a => a.SubtotalSuppressHierarchies).ToSortedSet(h => new HiddenSubtotal { Hierarchy = h.UniqueName }),
                    ColumnSummaries = CellSetResourceConversion.AxisSummaries(domain.Query.RowsAxis),
                    RowSummaries = CellSetResourceConversion.AxisSummaries(domain.Query.ColumnsAxis),
                    ColumnFilter = CellSetResourceConversion.AxisFilter(domain.Query.ColumnsAxis),
                    RowFilter = CellSetResourceConversion.AxisFilter(domain.Query.RowsAxis),
                }, domain);

        // Only ExpandedMember and ExpandedLevel are mapped; any other IExpansion implementation
        // throws ArgumentOutOfRangeException and aborts the whole serialization.
        private static Expansion Expansion(IExpansion expansion)
        {
            switch (expansion)
            {
                case ExpandedMember expandedMember:
                    return new Expansion { Member = OlapResourceConversion.ToSerializedUniqueName(expandedMember.UniqueNameCubeObject.UniqueName) };

                case ExpandedLevel expandedLevel:
                    return new Expansion { Level = expandedLevel.UniqueNameCubeObject.UniqueName };

                default:
                    throw new ArgumentOutOfRangeException(nameof(expansion), expansion, null);
            }
        }

        private static HiddenMember[] HiddenMembers(CellSets.CellSetResource resource, int axisIndex)
        {
            List<HiddenMember> hiddenMembers = new List<HiddenMember>();

            hiddenMembers.AddRange(resource.HiddenMembers.ElementAtOrDefault(axisIndex).EmptyIfNull().Select(m => new HiddenMember { Member = OlapResourceConversion.ToSerializedUniqueName(m.UniqueName) }));

            hiddenMembers.AddRange(resource.HiddenTuples.ElementAtOrDefault(axisIndex).EmptyIfNull().Select(t => new HiddenMember { Header = t.Members.Select(m => OlapResourceConversion.ToSerializedUniqueName(m.UniqueName)).ToArray() }));

            return hiddenMembers.ToArray();
        }

        // Always starts from a new analysis, so nothing from an earlier domain object can leak
        // into the result.
        public GarmeFen.Core.Resources.Resource ToDomain(Analysis serialized)
        {
            CellSets.Analysis analysis = new CellSets.Analysis();
            ApplyAnalysisDomainProperties(analysis, serialized);
            return analysis;
        }

        // The order of steps matters. Resource properties come first because they set the
        // Connection that the cube definition depends on. The axes must be initialized before
        // subtotal, summary and filter settings are applied to them.
        public void ApplyAnalysisDomainProperties(CellSets.Analysis analysis, Analysis serialized)
        {
            // Must run before GetCubeDefinition, which reads analysis.Connection.
            analysis.ApplyDomainOlapResourceProperties(serialized, cba);

            var cubeDef = cba.GetCubeDefinition(analysis.Connection);

            SlicersConversion.ApplyDomainSlicerProperties(analysis.Slicers, serialized.Slicers, cubeDef);

            // Only the filter sets for this analysis's own connection are replaced; sets for other
            // connections are left as they are.
            analysis.Filters.ForConnection(analysis.Connection.Key()).Sets.Init(QueryConverter.ToDomainSets(serialized.Filters, cubeDef).Sets);
            // Axes are created in columns, rows order, matching index 0 and index 1 of the
            // per-axis lists below.
            analysis.Query.Axes.Init(new[] { QueryConverter.ToDomainAxis(serialized.Columns, AxisEnum.Columns, cubeDef), QueryConverter.ToDomainAxis(serialized.Rows, AxisEnum.Rows, cubeDef) });

            analysis.Query.Calculations.Init(QueryConverter.ToDomainCalculations(serialized.CellCalculations, cubeDef));
            analysis.Query.FormattingCalculations.Init(QueryConverter.ToDomainCalculations(serialized.ConditionalFormatting, cubeDef));

            analysis.Query.SignFlips.Init(serialized.SignFlips.Select(m => OlapResourceConversion.ToDomainMember(m, analysis.Query, cubeDef)));

            analysis.Expansions.Init(new[] { ToDomainExpansions(serialized.ExpandedColumns, cubeDef), ToDomainExpansions(serialized.ExpandedRows, cubeDef) });
            analysis.CollapsedMembers.Init(new[] { ToDomainCollapsedMembers(serialized.CollapsedColumns, cubeDef), ToDomainCollapsedMembers(serialized.CollapsedRows, cubeDef) });
            // HiddenColumns and HiddenRows are each read twice: once for the Member entries here
            // and once for the Header entries on the next line.
            analysis.HiddenMembers.Init(new[] { ToDomainHiddenMembers(serialized.HiddenColumns, analysis.Query, cubeDef), ToDomainHiddenMembers(serialized.HiddenRows, analysis.Query, cubeDef) });
            analysis.HiddenTuples.Init(new[] { ToDomainHiddenTuples(serialized.HiddenColumns, analysis.Query, cubeDef), ToDomainHiddenTuples(serialized.HiddenRows, analysis.Query, cubeDef) });

            analysis.BreakHierarchy = serialized.BreakHierarchy;
            analysis.AggregatePosition = serialized.ParentPosition;

            // Stored inverted: a serialized HideOnMobile of true gives ShowSlicersInline false.
            analysis.ShowSlicersInline = !serialized.Slicers.HideOnMobile;

            // The serialized flag is the negation, so a model without the flag set reads back as
            // drill-through enabled.
            analysis.DefaultDetailReportDrillThrough = !serialized.NoDefaultDetailReportDrillThrough;
            analysis.DrillTargets = serialized.DrillTargets.Select(t => t.ToDomainReference<GarmeFen.Core.Resources.Resource>()).ToList();

            analysis.SuppressedExpansionHierarchies.Init(serialized.HiddenExpandCollapses.Select(h => cubeDef.GetHierarchy(h.Hierarchy)));

            // Runs after Axes.Init so the subtotal lists go onto the new axis objects rather than
            // onto replaced ones.
            ApplyAxisSubtotalExpandsAndCollapses(analysis.Query.ColumnsAxis, serialized.ExpandedColumns, serialized.CollapsedColumns, analysis.Query, cubeDef);
            ApplyAxisSubtotalExpandsAndCollapses(analysis.Query.RowsAxis, serialized.ExpandedRows, serialized.CollapsedRows, analysis.Query, cubeDef);
            // Needs the final axes, because each axis keeps only the hidden subtotals that fall
            // within its own dimensionality.
            ApplyHiddenSubtotals(analysis.Query.Axes, serialized.HiddenSubtotals, cubeDef);

            // Deliberately crossed, mirroring ToSerializedAnalysis: column summaries go back to
            // the rows axis.
            ApplyAxisSummaries(analysis.Query.RowsAxis, serialized.ColumnSummaries);
            ApplyAxisSummaries(analysis.Query.ColumnsAxis, serialized.RowSummaries);

            // Filters only append a template and never remove earlier ones.
            ApplyAxisFilter(analysis.Query.ColumnsAxis, serialized.ColumnFilter);
            ApplyAxisFilter(analysis.Query.RowsAxis, serialized.RowFilter);

            // Cell-set level properties are applied last, once every analysis-specific field is in
            // place.
            analysis.WithCellSetDomainProperties(serialized, cba);
        }

        // Entries with neither Member nor Level, including a null entry and the subtotal-only
        // entries, produce nothing. A Level alone gives ExpandedLevel, and a set Member gives
        // ExpandedMember even when Level is also set.
        private static SerializableUnknownTypeList<IExpansion> ToDomainExpansions(Expansion[] serializedExpansions, DeserializationCubeDef cubeDef)
            => new SerializableUnknownTypeList<IExpansion>(serializedExpansions.SelectMany<Expansion, IExpansion>(e =>
            {
                switch (e?.Member, e?.Level)
                {
                    case (null, null):
                        return Enumerable.Empty<IExpansion>();

                    case (null, var level):
                        return new IExpansion[] { new ExpandedLevel(cubeDef.GetLevel(level)) };

                    default:
                        return new IExpansion[] { new ExpandedMember(cubeDef.GetMember(e.Member)) };
                }
            }));

        // Only collapses with Member set become domain members; SubtotalHierarchy and Subtotal
        // entries are handled in ApplyAxisSubtotalExpandsAndCollapses.
        private static SerializableUnknownTypeList<IPelvazoMember> ToDomainCollapsedMembers(Collapse[] serializedCollapses, DeserializationCubeDef cubeDef)
            => new SerializableUnknownTypeList<IPelvazoMember>(serializedCollapses.Select(c => c.Member).NotNull().Select(un => cubeDef.GetMember(un)));

        private static SerializableUnknownTypeList<IPelvazoMember> ToDomainHiddenMembers(HiddenMember[] serializedHiddenMembers, IMdxQuery query, DeserializationCubeDef cubeDef)
            => new SerializableUnknownTypeList<IPelvazoMember>(serializedHiddenMembers.Select(h => h.Member).NotNull().Select(m => OlapResourceConversion.ToDomainMember(m, query, cubeDef)));

        private static List<PelvazoTuple> ToDomainHiddenTuples(HiddenMember[] serializedHiddenMembers, IMdxQuery query, DeserializationCubeDef cubeDef)
            => serializedHiddenMembers.Select(h => h.Header).NotNull().Select(h => OlapResourceConversion.ToDomainTuple(h, query, cubeDef)).ToList();

        private static void ApplyAxisSubtotalExpandsAndCollapses(Axis axis, Expansion[] serializedExpansions,
            Collapse[] serializedCollapses, IMdxQuery query, DeserializationCubeDef cubeDef)
        {
            // NullIfEmpty turns an empty Subtotal array into null so that NotNull drops it. Member
            // and level expansions, whose Subtotal is null, are dropped the same way.
            axis.ExpandsList.Init(
                serializedExpansions.Select(e => e.Subtotal?.NullIfEmpty()).NotNull()
                    .Select(st => OlapResourceConversion.ToDomainTuple(st, query, cubeDef)));

            // Each collapse entry is used only for the property it has set, so one array feeds
            // three separate lists.
            axis.CollapsedHierarchies.Init(serializedCollapses.Select(c => c.SubtotalHierarchy).NotNull().Select(h => cubeDef.GetHierarchy(h)));

            axis.CollapsesList.Init(serializedCollapses.Select(c => c.Subtotal?.NullIfEmpty()).NotNull()
                .Select(st => OlapResourceConversion.ToDomainTuple(st, query, cubeDef)));
        }

        private static void ApplyHiddenSubtotals(IReadOnlyList<Axis> axes, SortedSet<HiddenSubtotal> hiddenSubtotals, DeserializationCubeDef cubeDef)
        {
            // Serialization merges the hidden subtotals of all axes into one set, so on read each
            // axis has to recover its own share.
            string[] hiddenSubtotalNames = hiddenSubtotals.Select(h => h.Hierarchy).ToArray();

            // Intersect keeps only names in that axis's Dimensionality. For example, if the hidden
            // names are A and B and the rows axis holds only B, the rows axis suppresses B alone.
            // A name found on no axis is dropped.
            foreach (Axis axis in axes)
                axis.SubtotalSuppressHierarchies.Init(hiddenSubtotalNames.Intersect(axis.Dimensionality).Select(cubeDef.GetHierarchy));
        }

        // Existing summary templates are removed first, so applying the summaries again replaces
        // them rather than adding duplicates.
        private static void ApplyAxisSummaries(Axis axis, SortedSet<AxisSummary> summaries)
        {
            axis.TemplateInstances.RemoveAll(t => Pelvazo.Query.QueryParts.QueryPart.IsSummaryTemplate(t));

            // Subtotals takes precedence: it turns on IncludeSubtotals, adds a total template, and
            // returns, ignoring any other summary in the set.
            if (summaries.Contains(AxisSummary.Subtotals))
            {
                axis.IncludeSubtotals = true;
                axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.SummaryTotal));
                return;
            }

            // Without Subtotals, each selected summary adds its own template in the order average,
            // maximum, minimum, total.
            if (summaries.Contains(AxisSummary.Average))
                axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.SummaryAverage));

            if (summaries.Contains(AxisSummary.Maximum))
                axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.SummaryMaximum));

            if (summaries.Contains(AxisSummary.Minimum))
                axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.SummaryMinimum));

            if (summaries.Contains(AxisSummary.Total))
                axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.SummaryTotal));
        }

        // Empty adds the null filter template and EmptyOrZero adds the zero filter; None adds
        // nothing. Any other value throws, which stops the whole deserialization.
        private static void ApplyAxisFilter(Axis axis, AxisFilter filter)
        {
            switch (filter)
            {
                case AxisFilter.Empty:
                    axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisNullFilter));
                    break;

                case AxisFilter.EmptyOrZero:
                    axis.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisZeroFilter));
                    break;

                case AxisFilter.None:
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(filter), filter, "Unrecognized axis filter");
            }
        }
    }
}
