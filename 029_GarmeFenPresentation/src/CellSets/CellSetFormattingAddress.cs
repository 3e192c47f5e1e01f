/*
 * Identifies a formatting target by an optional base style and three integer arrays. It compares
 * the arrays by content rather than by reference, so separately built addresses holding the same
 * numbers count as equal; Equals and GetHashCode are overridden together for that.
 */
using System.Linq;

namespace GarmeFen.Presentation.CellSets;

internal record CellSetFormattingAddress
{
    public BaseStyle? BaseStyle { get; init; }

    public int[] Header { get; init; } = default!;

    public int[] AggregateHeader { get; init; } = default!;

    public int[] Cells { get; init; } = default!;

    /// <summary>
    /// Replaces the record's generated equality, which would compare the array properties by
    /// reference.
    /// </summary>
    public virtual bool Equals(CellSetFormattingAddress? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        var baseStyleEquals = BaseStyle == other.BaseStyle;
        
        // Two null arrays match, but null against non-null does not; non-null arrays need the same
        // numbers in the same order, so [1,2] and [2,1] differ.
        var headerEquals = 
            (Header is not null && other.Header is not null && Header.SequenceEqual(other.Header)) ||
            (Header is null && other.Header is null);

        var aggregateHeaderEquals =
            (AggregateHeader is not null && other.AggregateHeader is not null && AggregateHeader.SequenceEqual(other.AggregateHeader)) ||
            (AggregateHeader is null && other.AggregateHeader is null);

        var cellsEquals =
            (Cells is not null && other.Cells is not null && Cells.SequenceEqual(other.Cells)) ||
            (Cells is null && other.Cells is null);

        return baseStyleEquals && 
               headerEquals && 
               aggregateHeaderEquals && 
               cellsEquals;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            var headerHash = Header?.Aggregate(0, (h, i) => h & i.GetHashCode());

            var aggregateHeader = AggregateHeader?.Aggregate(0, (h, i) => h & i.GetHashCode());

            var cellsHash = Cells?.Aggregate(0, (h, i) => h & i.GetHashCode());
            
            var hashCode = BaseStyle.GetHashCode();
            
            // Multiplying by 397 before each XOR makes the order of the parts matter; a null array
            // contributes 0 through GetValueOrDefault.
            hashCode = (hashCode * 397) ^ headerHash!.GetValueOrDefault();
            hashCode = (hashCode * 397) ^ aggregateHeader!.GetValueOrDefault();
            hashCode = (hashCode * 397) ^ cellsHash!.GetValueOrDefault();

            return hashCode;
        }
    }
}
