/*
 * Pairs a column with its analytics settings: column members and clone calls go to the wrapped
 * IColumn, and the analytics accessors go to the IColumnAnalytics. Clones come from the column
 * alone, so they carry no analytics, and equality and hashing take both parts into account.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using Pelvazo.Reflection;

namespace ObmeDor.Core.Analytics
{
    public class ColumnWithAnalytics : IColumnWithAnalytics
    {
        /// <summary>
        /// Neither argument is checked for null; both are stored as given and read on every member
        /// access.
        /// </summary>
        public ColumnWithAnalytics(IColumn column, IColumnAnalytics analytics)
        {
            _column = column;
            _analytics = analytics;
        }

        public IAttributeAnalytics? AttributeAnalytics => _analytics.AttributeAnalytics;

        public IMeasureAnalytics? MeasureAnalytics => _analytics.MeasureAnalytics;
        public Maybe<TooltipOverride> TooltipOverride => _column.TooltipOverride;
        public DataType DataType => _column.DataType;

        public ColumnId Id => _column.Id;

        public IDatabaseObjectName Name => _column.Name;

        public ColumnId ParentColumnId => _column.ParentColumnId;
        /// <summary>
        /// Returns whatever the wrapped column produces, not a ColumnWithAnalytics, so the
        /// analytics pairing is lost in the result.
        /// </summary>
        public IColumn CloneAndUpdate(ColumnUpdateOptions options)
        {
            return _column.CloneAndUpdate(options);
        }

        public IColumn CloneWithNewId(ColumnId newId)
        {
            return _column.CloneWithNewId(newId);
        }

        public IColumn Clone()
        {
            return _column.Clone();
        }

        /// <summary>
        /// Both parts are compared with object.Equals, so the result depends on how the column and
        /// analytics types define their own equality.
        /// </summary>
        protected bool Equals(ColumnWithAnalytics other)
        {
            return Equals(_column, other._column) && Equals(_analytics, other._analytics);
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Needs an exact runtime type match, so an instance of a derived type never equals a
            // ColumnWithAnalytics, even if both parts match.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ColumnWithAnalytics) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two part hashes with XOR, so pairs that are equal under Equals get
                // equal hash codes.
                return _column.GetHashCodeSafe() ^ _analytics.GetHashCodeSafe();
            }
        }

        /// <summary>
        /// The static object.Equals handles nulls: two nulls are equal, and null against an
        /// instance is not.
        /// </summary>
        public static bool operator ==(ColumnWithAnalytics? left, ColumnWithAnalytics? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ColumnWithAnalytics? left, ColumnWithAnalytics? right)
        {
            return !Equals(left, right);
        }

        private readonly IColumn _column;
        private readonly IColumnAnalytics _analytics;
    }
}
