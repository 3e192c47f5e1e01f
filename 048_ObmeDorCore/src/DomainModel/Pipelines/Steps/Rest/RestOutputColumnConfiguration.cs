/*
 * Describes an output column a REST step adds, by its id and name.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public partial class RestOutputColumnConfiguration : ICreatingOutputColumnSettings
    {
        public IDatabaseObjectName Name { get; set; }
        public ColumnId OutputColumnId { get; set; }

        /// <summary>
        /// Each call mints a fresh ColumnId named after the service output, so two defaults for one
        /// output are distinct columns.
        /// </summary>
        public static RestOutputColumnConfiguration Default(RestResultOutput output) => 
            new RestOutputColumnConfiguration(
                ColumnId.New(),
                new DatabaseObjectName(new DisplayName(output.Name)));
    }
}
