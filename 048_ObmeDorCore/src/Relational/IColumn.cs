using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// One column, with its id, name, data type and optional parent.
    /// </summary>
    public interface IColumn 
    {
        ColumnId Id { get; }
        IDatabaseObjectName Name { get; }
        Maybe<TooltipOverride> TooltipOverride { get; }
        DataType DataType { get; }
        /// <summary>
        /// If this column is a child column, this is the ID of the parent column, otherwise it's null
        /// </summary>
        ColumnId ParentColumnId { get; }
        /// <summary>
        /// Every clone method returns a new column and leaves this one unchanged.
        /// </summary>
        IColumn CloneAndUpdate(ColumnUpdateOptions options);
        IColumn CloneWithNewId(ColumnId newId);
        IColumn Clone();
    }
}
