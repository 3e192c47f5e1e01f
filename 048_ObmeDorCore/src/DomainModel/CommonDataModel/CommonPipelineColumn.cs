using GarmeFen.Core.Localization;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.CommonDataModel
{
    /// <summary>
    /// A common abstract column.
    /// </summary>
    public class CommonPipelineColumn
    {
        public CommonPipelineColumn(CommonPipelineColumnId id, LocalizableString name, LocalizableString description, DataType dataType, bool optional)
        {
            Id = id;
            Name = name;
            Description = description;
            DataType = dataType;
            Optional = optional;
        }

        /// <summary>
        /// The identity is fixed at construction; every other property can be changed later.
        /// </summary>
        public CommonPipelineColumnId Id { get;}

        /// <summary>
        /// Column name.
        /// </summary>
        public LocalizableString Name { get; set; }

        /// <summary>
        /// Column description (explanation).
        /// </summary>
        public LocalizableString Description { get; set; }

        /// <summary>
        /// Type specification of a column.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Stating whether the column is optional or not.
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// Name and Description are cloned so edits to the copy's text do not reach the original.
        /// The Id is kept, so the clone still identifies the same column.
        /// </summary>
        public CommonPipelineColumn Clone()
        {
            return new CommonPipelineColumn(Id, Name.Clone(), Description.Clone(), DataType, Optional);
        }
    }
}
