/*
 * Presents one cube relationship mapping to the UI as column id strings and writes changes
 * straight into the mapping. The local schema resolves foreign key ids and the remote schema
 * resolves primary key ids.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public class RelationshipMappingViewModel
    {
        private readonly ICubeRelationshipMapping mapping;
        private readonly IPipelineTableSchema localSchema;
        private readonly IPipelineTableSchema remoteSchema;

        public RelationshipMappingViewModel(ICubeRelationshipMapping mapping, IPipelineTableSchema localSchema, IPipelineTableSchema remoteSchema)
        {
            this.mapping = mapping;
            this.localSchema = localSchema;
            this.remoteSchema = remoteSchema;
        }

        public string ForeignKey
        {
            // Null when the mapped foreign key has no ColumnId.
            get => this.mapping.ForeignKey.ColumnId?.Value;
            // The id is looked up in the local schema, and the mapping's foreign key is replaced
            // by a new LocalColumnReference to that column.
            set => this.mapping.ForeignKey = new LocalColumnReference(this.localSchema[new ColumnId(value)]);
        }

        public string ForeignKeyName => this.mapping.ForeignKey.Name;

        public string PrimaryKey
        {
            get => this.mapping.PrimaryKey.ColumnId?.Value;
            set
            {
                // Works like the ForeignKey setter but looks up the remote schema and produces a
                // RemoteColumnReference.
                var column = this.remoteSchema[new ColumnId(value)];
                this.mapping.PrimaryKey = new RemoteColumnReference(column);
            }
        }

        public string PrimaryKeyName => this.mapping.PrimaryKey.Name;

        public Guid Id => this.mapping.Id;
    }
}
