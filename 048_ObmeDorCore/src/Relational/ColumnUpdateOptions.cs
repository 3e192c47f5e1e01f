/*
 * Partial update options for a column's names and data type. A null member means "leave
 * unchanged", so merging lets newer non-null values override older ones.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Relational
{
    public class DatabaseObjectNameUpdateOptions
    {
        public DisplayName? Display { get; set; }

        public DatabaseNameUpdateOptions? DatabaseOptions { get; set; }

        /// <summary>
        /// Builds a new object in which each member takes the argument's value if it is non-null
        /// and otherwise keeps this one's. For example, a new Display with null DatabaseOptions
        /// keeps the old DatabaseOptions.
        /// </summary>
        public DatabaseObjectNameUpdateOptions CloneAndUpdate(DatabaseObjectNameUpdateOptions newOptions)
            => new()
            {
                Display = newOptions.Display ?? Display, DatabaseOptions = newOptions.DatabaseOptions ?? DatabaseOptions
            };
    }

    public class ColumnUpdateOptions
    {
        private readonly DatabaseObjectNameUpdateOptions _nameUpdateOptions = new();

        public ColumnUpdateOptions()
        {
        }

        public ColumnUpdateOptions(DatabaseObjectNameUpdateOptions nameUpdateOptions)
            => NameUpdateOptions = nameUpdateOptions;

        public ColumnUpdateOptions(DataType dataType) => DataType = dataType;

        public DatabaseObjectNameUpdateOptions NameUpdateOptions
        {
            get => _nameUpdateOptions;
            // The private init lets only the constructor and Merge's object initializer replace
            // the default empty name options.
            private init => _nameUpdateOptions = value;
        }

        public DataType? DataType { get; set; }

        /// <summary>
        /// Returns a new instance and mutates neither input, merging the name options member by
        /// member.
        /// </summary>
        public ColumnUpdateOptions Merge(ColumnUpdateOptions newOptions)
            => new()
            {
                NameUpdateOptions = NameUpdateOptions.CloneAndUpdate(newOptions.NameUpdateOptions),
                DataType = newOptions.DataType ?? DataType
            };
    }
}
