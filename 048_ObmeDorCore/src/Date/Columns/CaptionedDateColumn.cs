/*
 * Captioned column for the date itself: its main column has a date data type, and its id is the
 * plain Name with no calendar prefix.
 */
using ObmeDor.Core.Date.Columns.CaptionedColumns;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Date.Columns
{
    public class CaptionedDateColumn : CaptionedCommonColumn
    {
        public CaptionedDateColumn()
            : base(CalendarColumnType.Date)
        {
        }

        public override IColumn Column => new Column(ColumnId, new DisplayName(Name), new DateDataType());
        public override ColumnId ColumnId => new ColumnId(Name);
    }
}
