/*
 * Narrows another date candidate to just its columns whose data type is DateDataType, keeping the
 * same pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
public class DateColumnFilteredDateRelationshipDetectionCandidate : IDateRelationshipDetectionCandidate
{
    private IDateRelationshipDetectionCandidate _dateRelationshipDetectionCandidate;

    public DateColumnFilteredDateRelationshipDetectionCandidate(IDateRelationshipDetectionCandidate dateRelationshipDetectionCandidate)
    {
        _dateRelationshipDetectionCandidate = dateRelationshipDetectionCandidate;
    }

    public IPipeline Pipeline => _dateRelationshipDetectionCandidate.Pipeline;

    public IReadOnlyList<ColumnId> ColumnIds
    {
        get
        {
            // Output follows the schema's column order, not the inner list's; ids missing from the
            // schema are dropped and duplicates collapse. Example: schema A(date), B(text),
            // C(date) with inner ids C, B, A gives A, C.
            return Pipeline.Schema.Columns
               .Where(c => _dateRelationshipDetectionCandidate.ColumnIds.Contains(c.Id))
               .Where(IsDateColumn)
               .Select(c => c.Id)
               .ToList();
        }
    }

    private static bool IsDateColumn(IColumn c) => c.DataType is DateDataType;
}
}
