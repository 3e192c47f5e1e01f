namespace ObmeDor.Core.Relational;

using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

/// <summary>
/// Options for updating a loader column.
/// </summary>
public class LoaderColumnUpdateOptions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderColumnUpdateOptions"/> class.
    /// </summary>
    public LoaderColumnUpdateOptions()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderColumnUpdateOptions"/> class.
    /// </summary>
    /// <param name="nameUpdateOptions">The name update options.</param>
    public LoaderColumnUpdateOptions(IDatabaseObjectName nameUpdateOptions)
    {
        // Each constructor sets one field only, leaving the other null, which means no change when
        // merged.
        this.NameUpdateOptions = nameUpdateOptions;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LoaderColumnUpdateOptions"/> class.
    /// </summary>
    /// <param name="dataType">The new datatype.</param>
    public LoaderColumnUpdateOptions(DataType dataType)
    {
        this.DataType = dataType;
    }

    /// <summary>
    /// Gets or sets the name update options.
    /// </summary>
    [CanBeNull]
    public IDatabaseObjectName NameUpdateOptions { get; set; }

    /// <summary>
    /// Gets or sets the datatype overwrite value.
    /// </summary>
    [CanBeNull]
    public DataType DataType { get; set; }

    /// <summary>
    /// Merges this update with a new update.
    /// </summary>
    /// <param name="newOptions">The options that will overwrite this.</param>
    /// <returns>A new <see cref="LoaderColumnUpdateOptions"/> with values from mentioned options or else owned by this.</returns>
    public LoaderColumnUpdateOptions Merge(LoaderColumnUpdateOptions newOptions)
    {
        // Null in the newer options falls back to this instance's value, so a property can be
        // replaced but never cleared back to null by a merge.
        return new LoaderColumnUpdateOptions
        {
            NameUpdateOptions = newOptions.NameUpdateOptions ?? this.NameUpdateOptions,
            DataType = newOptions.DataType ?? this.DataType,
        };
    }
}
