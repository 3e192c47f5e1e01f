using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface ICommonColumnSettings
    {
        /// <summary>
        /// The output <see cref="ColumnId"/> that will be updated when applying the settings.
        /// </summary>
        ColumnId OutputColumnId { get; }
    }

    public interface ICommonOutputColumnSetting : ICommonColumnSettings
    {
        /// <summary>
        /// The output <see cref="IDatabaseObjectName"/> that will be created by applying the settings.
        /// </summary>
        IDatabaseObjectName Name { get; }
        
        /// <summary>
        /// The type of the output column these settings create.
        /// </summary>
        DataType DataType { get; }
    }
}
