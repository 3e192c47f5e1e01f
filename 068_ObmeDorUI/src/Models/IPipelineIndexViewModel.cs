/*
 * Describes a pipeline index: name, description, string id, columns, system flag and index type.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public interface IPipelineIndexViewModel
    {
        string Name { get; }
        string Description { get; }
        string Id { get; }
        IEnumerable<PipelineIndexColumnViewModel> Columns { get; }
        bool IsSystem { get; }
        /// <summary>
        /// The only settable member here.
        /// </summary>
        PipelineIndexType IndexType { get; set; }
    }
}
