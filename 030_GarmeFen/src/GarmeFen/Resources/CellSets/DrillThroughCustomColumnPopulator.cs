/*
 * Reorders and reshapes a drill-through cell set so that its columns follow the query's column
 * axis. DetermineColumnsToPopulate turns each column part into a ColumnLookup, which either points
 * at a cell position in the original result, reads a property from a row member, or yields an
 * empty column. The private PopulateCellSetWithCustomColumns overload then swaps in the lookup
 * tuples as the axis 0 headers and rebuilds every row's cells from those lookups. The lookups are
 * worked out from the untouched axes first, and only then is the cell set changed in place.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.CubeModel; // IPelvazoCellSet, PelvazoTuple, PelvazoMember, PelvazoCell
using Pelvazo.CubeModel.Factory; // PelvazoCellFactory
using Pelvazo.Query;
using Pelvazo.Query.CubeModel; // ICubeDefinition, IPelvazoMember, IPelvazoLevel, IPelvazoHierarchy
using Pelvazo.Olap.Query; // AnalysisQuery, DomGenerator
using GarmeFen.Resources.Query;
using Pelvazo.Query.QueryParts;
using QueryPart = Pelvazo.Query.QueryParts.QueryPart;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets;

[SingleInstance(As = [typeof(IDrillThroughCustomColumnPopulator)])]
public class DrillThroughCustomColumnPopulator : IDrillThroughCustomColumnPopulator
{
    /// <summary>
    /// One factory is shared across every call, because the class is registered as a single
    /// instance; it builds the cells for member-property columns.
    /// </summary>
    readonly PelvazoCellFactory _pelvazoCellFactory = new();

    public IPelvazoCellSet PopulateCellSetWithCustomColumns(AnalysisQuery modifiedQuery, IPelvazoCellSet cellSet, ICubeDefinition cubeDefinition)
    {
        // When there are no rows, the cell set is returned as received. Later steps read
        // Axes[1].Tuples[0], which needs at least one row.
        if (!cellSet.Axes[1].Tuples.Any())
        {
            return cellSet;
        }

        // Materialized once so the lookups are fixed before the overload clears axis 0, and so
        // they are not re-evaluated for every row.
        var columnsToPopulate = DetermineColumnsToPopulate(modifiedQuery, cellSet, cubeDefinition)
            .ToList();

        if (columnsToPopulate.Any())
        {
            PopulateCellSetWithCustomColumns(cellSet, columnsToPopulate);
        }

        return cellSet;
    }


    /// <summary>
    /// One output column. Tuple becomes its header. For Measure, Index is a position in the
    /// original row's cell array; for MemberProperty, it is a position in the row tuple's members.
    /// </summary>
    class ColumnLookup
    {
        public required ColumnLookupType Type { get; init; }

        public int Index { get; init; }

        /// <summary>
        /// The property keys are set only for MemberProperty lookups and are read from the row
        /// member at Index.
        /// </summary>
        [CanBeNull]
        public string MemberValuePropertyKey { get; init; }

        [CanBeNull]
        public string MemberCaptionPropertyKey { get; init; }

        public required PelvazoTuple Tuple { get; init; }
    }

    /// <summary>
    /// None columns get a null cell in every row.
    /// </summary>
    enum ColumnLookupType
    {
        None,
        Measure,
        MemberProperty
    }

    /// <summary>
    /// Only SetComponentContainerSet parts (unwrapped to their member value), MeasureGroup and
    /// named set instances reach the loop; any other top-level part maps to null and is dropped by
    /// NotNull.
    /// </summary>
    static IEnumerable<ColumnLookup> DetermineColumnsToPopulate(AnalysisQuery modifiedQuery, IPelvazoCellSet cellSet, ICubeDefinition cubeDef)
    {
        IEnumerable<IQueryPart> queryColumns = modifiedQuery
            .ColumnsAxis
            .Sets
            .Sets
            .Select(IQueryPart (qp) =>
            {
                if (qp is SetComponentContainerSet applyToSet)
                {
                    return applyToSet.Member.Value;
                }

                return qp is MeasureGroup or PelvazoNamedSetInstance
                    ? qp
                    : null;
            })
            .NotNull();

        // True if a MeasureGroup appears anywhere in the column axis. In that case individual
        // Measure parts are skipped, because the group columns already cover the result's
        // measures.
        bool useMeasureGroup = QueryPartTraversal.RecurseOnQuery(modifiedQuery.ColumnsAxis, qp => qp is MeasureGroup, null, null, null, null, out _, 0)
            .Any();

        // The first member of each original column tuple, in result order; a member's position in
        // this list is used as its cell index within each row.
        List<IPelvazoMember> measureColumns = cellSet.Axes[0].Tuples.Select(tuple => tuple.Members.First())
            .ToList();

        var columnsToPopulate = new List<ColumnLookup>();

        foreach (IQueryPart queryColumn in queryColumns)
        {
            if (queryColumn is MemberProperty propertyAsMemberProperty)
            {
                columnsToPopulate.Add(GenerateMemberPropertyColumn(propertyAsMemberProperty, cellSet, cubeDef));
            }
            else if (queryColumn is DimensionAttribute columnAsDimensionAttribute)
            {
                columnsToPopulate.Add(GenerateDimensionAttributeColumn(columnAsDimensionAttribute, cellSet, cubeDef));
            }
            else if (queryColumn is Measure columnAsMeasure)
            {
                // A measure named twice in the query yields only one column.
                if (MeasureNotAlreadyAdded(useMeasureGroup, columnsToPopulate, columnAsMeasure))
                {
                    columnsToPopulate.Add(GenerateMeasureColumn(measureColumns, columnAsMeasure));
                }
            }
            else if (queryColumn is FormulaMember formulaMember)
            {
                // Formula members are located through the guid of their first formula component,
                // not their own guid.
                columnsToPopulate.Add(GenerateFormulaOrNumericColumn(measureColumns, formulaMember.Formula.Components[0].Guid));
            }
            else if (queryColumn is NumericTemplateInstance)
            {
                columnsToPopulate.Add(GenerateFormulaOrNumericColumn(measureColumns, queryColumn.Guid));
            }
            else if (queryColumn is PelvazoCalculatedMemberInstance calculatedMemberInstance)
            {
                columnsToPopulate.Add(GeneratePelvazoCalculatedMemberInstanceColumn(measureColumns, calculatedMemberInstance, modifiedQuery, cubeDef));
            }
            else if (queryColumn is PelvazoNamedSetInstance columnAsNamedSet)
            {
                columnsToPopulate.AddRange(GenerateNamedSetColumns(cubeDef, measureColumns, columnAsNamedSet));
            }
            else if (queryColumn is MeasureGroup)
            {
                columnsToPopulate.AddRange(GenerateMeasureGroupColumns(cubeDef, measureColumns));
            }
            else
            {
                // Any column part type not handled here aborts the whole population.
                throw new InvalidOperationException("Unexpected column type");
            }
        }

        return columnsToPopulate.NotNull();
    }

    /// <summary>
    /// Single() relies on every Measure lookup having a one-member tuple, which each generator here
    /// produces.
    /// </summary>
    static bool MeasureNotAlreadyAdded(bool useMeasureGroup, IEnumerable<ColumnLookup> columnsToPopulate, Measure columnAsMeasure) =>
        !useMeasureGroup &&
        columnsToPopulate.None(
            col => col.Type == ColumnLookupType.Measure &&
                   col.Tuple.Members.Single().UniqueName == columnAsMeasure.UniqueName);

    /// <summary>
    /// Each row's cells are read from the original array and then replaced by a new array, so
    /// lookup indexes always refer to the server's original column order.
    /// </summary>
    void PopulateCellSetWithCustomColumns(IPelvazoCellSet cellSet, IReadOnlyCollection<ColumnLookup> columnsToPopulate)
    {
        cellSet.Axes[0].Tuples.Clear();
        cellSet.Axes[0].Tuples.AddRange(columnsToPopulate.Select(lookup => lookup.Tuple));

        var rowCounter = 0;
        // rowCounter pairs each row tuple with the Cells row at the same position.
        foreach (var row in cellSet.Axes[1].Tuples)
        {
            var resultRow = new List<PelvazoCell>();

            foreach (ColumnLookup columnLookup in columnsToPopulate)
            {
                if (columnLookup.Type == ColumnLookupType.Measure)
                {
                    // Example: the original columns are [Sales, Cost] and the query asks for Cost
                    // then Sales. The indexes are 1 and 0, so the new row is [Cost cell, Sales
                    // cell].
                    resultRow.Add(cellSet.Cells[rowCounter][columnLookup.Index]);
                }
                else if (columnLookup.Type == ColumnLookupType.MemberProperty)
                {
                    // Axis count rows carry their count in the last original cell, and that cell
                    // is repeated under every member-property column.
                    if (RowIsAxisCount(row))
                    {
                        resultRow.Add(cellSet.Cells[rowCounter][cellSet.Cells[rowCounter].Length - 1]);
                    }
                    else if (RowIsSummary(row))
                    {
                        // Summary rows have no real member to read properties from, so they show
                        // an empty cell.
                        resultRow.Add(PelvazoCell.Null);
                    }
                    else
                    {
                        // The value's type comes from the same key with "@TYPE" appended.
                        // Dimension attributes use the keys MEMBER_VALUE and Caption; member
                        // properties use the property name for both.
                        string     value           = ((PelvazoMember)row.Members.ElementAt(columnLookup.Index)).Properties.GetOrDefault(columnLookup.MemberValuePropertyKey);
                        string     type            = ((PelvazoMember)row.Members.ElementAt(columnLookup.Index)).Properties.GetOrDefault(columnLookup.MemberValuePropertyKey + "@TYPE");
                        string     caption         = ((PelvazoMember)row.Members.ElementAt(columnLookup.Index)).Properties.GetOrDefault(columnLookup.MemberCaptionPropertyKey);
                        // The caption is quoted, with inner quotes doubled, and used for both
                        // format sections. For example, Big "A" becomes "Big ""A""";"Big ""A""",
                        // so the cell displays the caption.
                        var        captionEscaped  = caption.EscapeByDoubling("\"");
                        resultRow.Add(this._pelvazoCellFactory.Create(value, type, caption, new Dictionary<string, string>
                        {
                            { "FormatString", $"\"{captionEscaped}\";\"{captionEscaped}\"" }
                        }));
                    }
                }
                else
                {
                    // Covers None lookups; these columns keep their header but show no data.
                    resultRow.Add(PelvazoCell.Null);
                }
            }

            // The new row's length always equals the number of lookups, matching the new axis 0.
            cellSet.Cells[rowCounter] = resultRow.ToArray();
            rowCounter++;
        }
    }

    /// <summary>
    /// Supplies the children for the preorder walk: member sets expand to their members, container
    /// sets to their wrapped value, and anything else is a leaf (null).
    /// </summary>
    static IEnumerable<IQueryPart> ExtractSetContents(IQueryPart qp)
    {
        if (qp is MemberSet memberSet)
        {
            return memberSet.Members;
        }
        
        if (qp is SetComponentContainerSet applyToSet)
        {
            return applyToSet.Member.Value.ToEnumerable();
        }

        return null;
    }

    /// <summary>
    /// Only Analysis Services measures that the cube definition still knows become columns. Index
    /// advances for every measure, though, so it stays aligned with cell positions; for example,
    /// skipping the measure at position 0 gives the next one Index 1.
    /// </summary>
    static IEnumerable<ColumnLookup> GenerateMeasureGroupColumns(ICubeDefinition cubeDef, IEnumerable<IPelvazoMember> measureColumns)
    {
        var index = 0;
        foreach (IPelvazoMember measureColumn in measureColumns)
        {
            if (measureColumn.ObjectSource == ObjectSource.AnalysisServices && cubeDef.GetMember(measureColumn.UniqueName) != null)
            {
                yield return new ColumnLookup
                {
                    Type = ColumnLookupType.Measure,
                    Index = index,
                    Tuple = new PelvazoTuple(measureColumn)
                };
            }

            index++;
        }
    }

    static ColumnLookup GenerateMeasureColumn(IList<IPelvazoMember> measureColumns, Measure columnAsMeasure)
    {
        // The predicate IndexOf returns -1 when no result column has this measure's unique name.
        int? index = measureColumns.IndexOf(member => member.UniqueName == columnAsMeasure.UniqueName);

        if (index != -1)
        {
            return new ColumnLookup
            {
                Type = ColumnLookupType.Measure,
                Index = index.Value,
                Tuple = new PelvazoTuple(measureColumns[index.Value])
            };
        }

        // The measure is absent from the result, so its header is built from the query's unique
        // name and caption and its cells stay null.
        return new ColumnLookup
        {
            Type = ColumnLookupType.None,
            Tuple = new PelvazoTuple(new PelvazoMember(columnAsMeasure.UniqueName, "[Measures]")
            {
                Caption = columnAsMeasure.Name?.Value
            })
        };
    }

    static ColumnLookup GenerateFormulaOrNumericColumn(IList<IPelvazoMember> measureColumns, Guid queryPartId)
    {
        // The :B format renders the guid in braces. This rebuilt name is how the query's
        // calculated measure is matched to its result column.
        string calculatedUniqueName = $"[Measures].[{QueryConstants.PelvazoMemberMarker}:{queryPartId:B}]";
        IPelvazoMember measure = measureColumns.FirstOrDefault(measure => measure.UniqueName == calculatedUniqueName);

        if (measure == null)
        {
            return new ColumnLookup
            {
                Type = ColumnLookupType.None,
                Tuple = new PelvazoTuple(new PelvazoMember(calculatedUniqueName, "[Measures]"))
            };
        }

        return new ColumnLookup
        {
            Type = ColumnLookupType.Measure,
            Index = measureColumns.IndexOf(measure),
            Tuple = new PelvazoTuple(measure)
        };
    }

    static ColumnLookup GeneratePelvazoCalculatedMemberInstanceColumn(IList<IPelvazoMember> measureColumns, PelvazoCalculatedMemberInstance calculatedMemberInstance, AnalysisQuery query, ICubeDefinition cubeDef)
    {
        // The result column is matched by the printed unique name that DomGenerator gives the
        // calculated member.
        var uniqueName = DomGenerator.CalcMemberUniqueName(calculatedMemberInstance).Print();
        IPelvazoMember measure = measureColumns.FirstOrDefault(measure => measure.UniqueName == uniqueName);

        if (measure == null)
        {
            return new ColumnLookup
            {
                Type = ColumnLookupType.None,
                Tuple = new PelvazoTuple(new PelvazoCalculatedMemberInstanceMember(uniqueName, calculatedMemberInstance, query, cubeDef))
            };
        }

        return new ColumnLookup
        {
            Type = ColumnLookupType.Measure,
            Index = measureColumns.IndexOf(measure),
            Tuple =  new PelvazoTuple(measure)
        };
    }

    static ColumnLookup GenerateMemberPropertyColumn(MemberProperty columnAsMemberProperty, IPelvazoCellSet cellSet, ICubeDefinition cubeDef)
    {
        // The level's position is found in the first row's tuple by level number and hierarchy,
        // and that position is then used for every row.
        IPelvazoLevel cubeLevel = cubeDef.GetLevel(columnAsMemberProperty.LevelUniqueName);
        IPelvazoMemberProperty cubeMemberProperty = cubeDef.GetMemberProperty(columnAsMemberProperty.LevelUniqueName, columnAsMemberProperty.PropertyName);
        string calculatedUniqueName = $"[Measures].[{QueryConstants.PelvazoMemberMarker}:{columnAsMemberProperty.Guid:B}]";
        PelvazoTuple customTuple = new(new PelvazoMember(calculatedUniqueName, cubeMemberProperty.Description)
        {
            Caption = cubeMemberProperty.Caption,
            Hierarchy = cubeLevel.HierarchyUniqueName
        });

        // Returns -1 when the rows do not contain this level, which leaves the column empty.
        int index = cellSet.Axes[1].Tuples[0].Members.IndexOf(m => m.LNum == cubeLevel.LevelNumber && m.Hierarchy == cubeLevel.HierarchyUniqueName);
        if (index != -1)
        {
            return new ColumnLookup
            {
                Type = ColumnLookupType.MemberProperty,
                Index = index,
                MemberValuePropertyKey = columnAsMemberProperty.PropertyName,
                MemberCaptionPropertyKey = columnAsMemberProperty.PropertyName,
                Tuple = customTuple
            };
        }

        return new ColumnLookup
        {
            Type = ColumnLookupType.None,
            Tuple = customTuple
        };
    }

    static ColumnLookup GenerateDimensionAttributeColumn(DimensionAttribute columnAsDimensionAttribute,
                                                         IPelvazoCellSet        cellSet,
                                                         ICubeDefinition    cubeDef)
    {
        string calculatedUniqueName = $"[Measures].[{QueryConstants.PelvazoMemberMarker}:{columnAsDimensionAttribute.Guid:B}]";
        // A null hierarchy means the cube no longer defines this attribute. The column is then
        // kept as an empty column captioned from the query part, with an empty description.
        IPelvazoHierarchy? cubeDimensionAttribute = cubeDef.GetHierarchy(columnAsDimensionAttribute.UniqueName);

        if (cubeDimensionAttribute != null)
        {
            PelvazoTuple customTuple = new(new PelvazoMember(calculatedUniqueName, cubeDimensionAttribute.Description));
            // Matched on hierarchy alone, so the first member of that hierarchy in the first row
            // is used.
            int      index       = cellSet.Axes[1].Tuples[0].Members.IndexOf(m => m.Hierarchy == cubeDimensionAttribute.UniqueName);

            if (index != -1)
            {
                return new ColumnLookup
                {
                    Type = ColumnLookupType.MemberProperty,
                    Index = index,
                    MemberValuePropertyKey = "MEMBER_VALUE",
                    MemberCaptionPropertyKey = "Caption",
                    Tuple = customTuple
                };
            }

            return new ColumnLookup
            {
                Type = ColumnLookupType.None,
                Tuple = customTuple
            };
        }

        return new ColumnLookup
        {
            Type = ColumnLookupType.None,
            Tuple = new PelvazoTuple(new PelvazoMember(calculatedUniqueName, string.Empty)
            {
                Caption = columnAsDimensionAttribute.Name?.Value
            })
        };
    }

    /// <summary>
    /// Walks the named set's stored set list in preorder and maps measures, measure groups,
    /// formulas and other set components to lookups; all other parts contribute nothing. Repeated
    /// measures are not filtered out here.
    /// </summary>
    static IEnumerable<ColumnLookup> GenerateNamedSetColumns(ICubeDefinition cubeDef,
                                                             List<IPelvazoMember>? measureColumns,
                                                             PelvazoNamedSetInstance columnAsNamedSet) =>
        columnAsNamedSet.NamedSetResource.ResourceForWrite.SetList.Sets.Cast<IQueryPart>().TreePreorder(ExtractSetContents)
                        .SelectMany(qp => qp switch
                        {
                            Measure columnAsMeasure => GenerateMeasureColumn(measureColumns, columnAsMeasure).ToEnumerable(),
                            MeasureGroup => GenerateMeasureGroupColumns(cubeDef, measureColumns),
                            FormulaMember formulaMember => GenerateFormulaOrNumericColumn(measureColumns, formulaMember.Formula.Components[0].Guid).ToEnumerable(),
                            ISetComponent => GenerateFormulaOrNumericColumn(measureColumns, qp.Guid).ToEnumerable(),
                            _ => []
                        });



    /// <summary>
    /// A row counts as a summary when its first member's unique name is a summary name.
    /// </summary>
    static bool RowIsSummary(PelvazoTuple row) => QueryPart.IsSummaryUniqueName(row.Members.First().UniqueName);

    /// <summary>
    /// An axis count row is recognized by the marker in its first member's unique name.
    /// </summary>
    static bool RowIsAxisCount(PelvazoTuple row) => row.Members.First().UniqueName.Contains(DomGenerator.AxisCountMarker);
}
