using System.Linq;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.DataSource.Schema
{
    /// <summary>
    /// Defines a contract containing schema metadata about a column from the source db.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} ({DataType})")]
    public sealed class SourceColumn
    {
        /// <summary>
        /// Creates a new <see cref="SourceColumn"/> instance.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="isKey">Whether the column is the key for its table.</param>
        public SourceColumn(string name, string caption, ISourceDataType dataType, bool isKey)
        {
            // Caption is null when the overload without a caption is used, so readers must not
            // assume it is set.
            Caption = caption;
            // No argument is checked here; each value, null included, is stored exactly as passed.
            Name = name;
            // Key status is fixed at construction and does not set IsRequired, which stays false
            // until assigned.
            IsKey = isKey;
            // The settable flags and Description are left at false and null for the caller to fill
            // in afterwards.
            DataType = dataType;
        }

        /// <summary>
        /// Creates a new <see cref="SourceColumn"/> instance.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataType">The data type.</param>
        /// <param name="isKey">Whether the column is the key for its table.</param>
        public SourceColumn(string name, ISourceDataType dataType, bool isKey) : this(name, null, dataType, isKey)
        {

        }

        /// <summary>
        /// The caption.
        /// </summary>
        public string Caption { get; }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Whether column is a key.
        /// </summary>
        public bool IsKey { get; }

        /// <summary>
        /// Whether this column is required.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// The type of the data for this column.
        /// </summary>
        public ISourceDataType DataType { get; }

        /// <summary>
        /// Descriptive text about this column.
        /// </summary>
        public string? Description { get; set; }

        /// <summary>
        /// Whether column is a system column, managed by the platform.
        /// </summary>
        public bool IsSystem { get; set; }

        /// <summary>
        /// Whether this column is required for deletes so we can generate the correct queries.
        /// </summary>
        public bool IsRequiredForDeletes { get; set; }
    }
}
