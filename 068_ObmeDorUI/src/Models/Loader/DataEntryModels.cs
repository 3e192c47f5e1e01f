using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step;
using ObmeDor.UI.Models.Step.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader;

/// <summary>
/// TypeScript mirror of <see cref="DataEntryCell"/>; see <see cref="DataEntryCellKind"/>.
/// Only the field matching <see cref="Kind"/> is meaningful.
/// </summary>
[UsedInTypeScript]
public class DataEntryCellViewModel
{
    /// <summary>
    /// Decides which of the nullable fields below is read when converting back to a cell.
    /// </summary>
    public DataEntryCellKind Kind { get; set; }
    public string? StringValue { get; set; }
    public DateTime? DateValue { get; set; }
    public int? IntegerValue { get; set; }
    public decimal? NumericValue { get; set; }
    public bool? BooleanValue { get; set; }
    public string? IncompatibleValue { get; set; }
}

/// <summary>
/// A collapsible summary node describing one data-entry column; its children hold the column's details.
/// </summary>
[UsedInTypeScript]
public class DataEntryColumnNode : CollapsibleNode
{
    /// <param name="id">The column's identifier; used to match the same column across versions when comparing.</param>
    public DataEntryColumnNode(string id, string displayName, IEnumerable<ISummaryNode> children) : base(children)
    {
        Id = id;
        Name = displayName;
    }

    /// <summary>The column's identifier; matched across versions when comparing.</summary>
    [JsonIgnore]
    public string Id { get; }

    public string Name { get; }

    [CustomTypeScriptType("'stepColumnNodeHeader'")]
    public override string HeaderTemplateName => "stepColumnNodeHeader";

    public override bool IsInitiallyExpanded => false;

    /// <summary>
    /// Rebuilds the node with new children, keeping Id and Name so the rebuilt node still matches
    /// its earlier versions.
    /// </summary>
    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) =>
        new DataEntryColumnNode(Id, Name, children);
}

/// <summary>
/// Compares two versions of a data-entry column node: they are the same when their names are the same,
/// and their differences and conflicts are shown with the step column diff and conflict nodes.
/// </summary>
public class DataEntryColumnNodeComparer : ISummaryNodeComparer<DataEntryColumnNode>
{
    /// <summary>
    /// Matches two column nodes by ID, falling back to a weaker match by name when the IDs differ.
    /// </summary>
    public MatchConfidence IsMatch(DataEntryColumnNode from, DataEntryColumnNode to)
    {
        // An equal Id is the strongest match this comparer gives; a renamed column with the same
        // Id still matches.
        if (from.Id == to.Id)
            return MatchConfidence.Exact;

        // Different Ids with an equal name are only a weak match, for example a column removed and
        // re-added under the same name.
        return from.Name == to.Name ? MatchConfidence.Candidate : MatchConfidence.None;
    }

    /// <summary>
    /// The name alone decides sameness, so a matched pair whose names differ is shown as a
    /// difference.
    /// </summary>
    public bool AreSame(DataEntryColumnNode from, DataEntryColumnNode to) => from.Name == to.Name;

    /// <summary>
    /// Child order counts and children are compared strictly, so a reordered detail shows up as a
    /// change.
    /// </summary>
    public bool AreChildrenOrdered(DataEntryColumnNode node) => true;

    public CompareChildren ChildComparison(DataEntryColumnNode node) => CompareChildren.Individually;

    public IDifferenceDisplayNode CreateDifferenceNode(DataEntryColumnNode from, DataEntryColumnNode to,
        IReadOnlyCollection<ISummaryNode> comparedChildren) =>
        new StepColumnDiffNode(from.Name, to.Name, comparedChildren);

    /// <summary>
    /// Versions may contain null entries, which become null names in the conflict node.
    /// </summary>
    public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<DataEntryColumnNode> versions,
        IReadOnlyCollection<ISummaryNode> comparedChildren) =>
        new StepColumnConflictNode(versions.Select(v => v?.Name).ToList(), comparedChildren);
}

/// <summary>
/// A data-entry column's identifier, name and data type.
/// </summary>
[UsedInTypeScript]
public record DataEntryColumnViewModel(ColumnId Id, string ColumnName, DataTypeViewModel DataType);

/// <summary>Conversions between the pipeline's cell model and its TypeScript mirror.</summary>
public static class DataEntryViewModelHelpers
{
    /// <summary>
    /// Each cell kind fills only its own field; any cell not handled by the earlier branches
    /// becomes Empty.
    /// </summary>
    public static DataEntryCellViewModel ToCellViewModel(DataEntryCell cell) => cell.Match(
        stringCell => new DataEntryCellViewModel { Kind = DataEntryCellKind.String, StringValue = stringCell.Value },
        dateCell => new DataEntryCellViewModel { Kind = DataEntryCellKind.Date, DateValue = dateCell.Date.ToDateTimeUnspecified() },
        integerCell => new DataEntryCellViewModel { Kind = DataEntryCellKind.Integer, IntegerValue = integerCell.Value },
        numericCell => new DataEntryCellViewModel { Kind = DataEntryCellKind.Numeric, NumericValue = numericCell.Value },
        booleanCell => new DataEntryCellViewModel { Kind = DataEntryCellKind.Boolean, BooleanValue = booleanCell.Value },
        incompatibleCell => new DataEntryCellViewModel { Kind = DataEntryCellKind.Incompatible, IncompatibleValue = incompatibleCell.Value },
        _ => new DataEntryCellViewModel { Kind = DataEntryCellKind.Empty });

    /// <summary>
    /// Reverses ToCellViewModel. The field for the given Kind must be set; a missing value makes
    /// the null-forgiving access throw. An unknown Kind throws ArgumentOutOfRangeException.
    /// </summary>
    public static DataEntryCell FromCellViewModel(DataEntryCellViewModel cell) => cell.Kind switch
    {
        DataEntryCellKind.String => new StringCell(cell.StringValue!),
        DataEntryCellKind.Date => new DateCell(NodaTime.LocalDate.FromDateTime(cell.DateValue!.Value)),
        DataEntryCellKind.Integer => new IntegerCell(cell.IntegerValue!.Value),
        DataEntryCellKind.Numeric => new NumericCell(cell.NumericValue!.Value),
        DataEntryCellKind.Boolean => new BooleanCell(cell.BooleanValue!.Value),
        DataEntryCellKind.Incompatible => new IncompatibleCell(cell.IncompatibleValue),
        DataEntryCellKind.Empty => new EmptyCell(),
        _ => throw new ArgumentOutOfRangeException()
    };
}

/// <summary>
/// Client-side view of a <see cref="IFromDataEntryLoader"/>: exposes the data entry columns and rows
/// (each cell converted to a view model the TypeScript UI can switch on) along with the loader's incremental load types.
/// </summary>
[UsedInTypeScript]
public class FromDataEntryLoaderViewModel : LoaderViewModel
{
    readonly IFromDataEntryLoader loader;
    readonly IIsSystemColumnJudge isSystemColumnJudge;

    /// <param name="dataEntryLoader">The data entry loader to expose the viewmodel for.</param>
    /// <param name="isSystemColumnJudge">For identifying system columns</param>
    public FromDataEntryLoaderViewModel(IFromDataEntryLoader dataEntryLoader, IIsSystemColumnJudge isSystemColumnJudge) : base(dataEntryLoader)
    {
        loader = dataEntryLoader;
        this.isSystemColumnJudge = isSystemColumnJudge;
    }

    /// <summary>
    /// Gets the data entry columns as <see cref="ColumnViewModel"/>s, which wrap each column's details and indicate
    /// whether it is a system column or not.
    /// </summary>
    public IReadOnlyList<ColumnViewModel> Columns =>
        loader.Columns.Select(c => new ColumnViewModel(
            new Column(c.Id, new Core.DomainModel.DisplayName(c.ColumnName), c.DataType),
            isSystemColumnJudge.IsSystemColumn(c.Id, loader))).ToList();

    /// <summary>
    /// Gets the data entry columns with their identifiers, names and data types.
    /// </summary>
    public IReadOnlyList<DataEntryColumnViewModel> DataEntryColumns =>
        loader.Columns.Select(c => new DataEntryColumnViewModel(c.Id, c.ColumnName, DataTypeViewModelConverter.ToViewModel(c.DataType))).ToList();

    /// <summary>
    /// Gets or sets the data entry data (each row as an array of cells).
    /// </summary>
    public IReadOnlyList<IReadOnlyList<DataEntryCellViewModel>> Data
    {
        // Every read converts all rows, so the result is a copy; editing it does not change the
        // loader.
        get => loader.Data.Select(r => r.Select(DataEntryViewModelHelpers.ToCellViewModel).ToList()).ToList();
        // The whole grid is replaced on assignment; one cell with an unknown kind or a missing
        // value throws before the loader is changed.
        set => loader.Data = value.Select(r => r.Select(DataEntryViewModelHelpers.FromCellViewModel).ToArray()).ToArray();
    }

    /// <summary>
    /// Gets or sets the default incremental load type. This will be 
    /// used whenever a model is loaded as an incremental load.
    /// </summary>
    public IncrementalLoadType DefaultIncrementalType
    {
        get => loader.DefaultIncrementalType;
        set => loader.DefaultIncrementalType = value;
    }

    /// <summary>
    /// Gets or sets the incremental load type to use when doing
    /// a quick model load (in response to a data-change).
    /// </summary>
    public IncrementalLoadType QuickIncrementalType
    {
        get => loader.QuickIncrementalType;
        set => loader.QuickIncrementalType = value;
    }
}
