/*
 * Describes one pipeline index column for the TypeScript client. Json.NET deserializes through the
 * parameterless constructor.
 */
using System;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class PipelineIndexColumnViewModel
    {
        [JsonConstructor]
        public PipelineIndexColumnViewModel()
        {
        }

        public PipelineIndexColumnViewModel( IPipelineIndexColumn indexColumn )
        {
            // ColumnId becomes null when the column has no ColumnId.
            ColumnId = indexColumn.Column.ColumnId?.Value;
            ColumnName = indexColumn.Column.Name;
            Id = indexColumn.Id;
        }

        public string ColumnId { get; set; }
        public string ColumnName { get; set; }
        public Guid Id { get; set; }
    }
}
