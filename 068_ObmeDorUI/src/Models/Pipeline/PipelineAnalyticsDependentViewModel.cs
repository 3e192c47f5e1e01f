/*
 * Presents an analytics resource that depends on a pipeline to the UI. Name, id, folder and
 * description are read straight from its resource properties and paired with the hierarchies and
 * columns it relates to. Because it is a record, its equality compares the four private fields.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Models.Pipeline {
    [UsedInTypeScript]
    public record PipelineAnalyticsDependentViewModel {
        private readonly ResourceProperties _analyticsResourceProperties;
        private readonly IResourceViewIndex _resourceViewIndex;
        private readonly IReadOnlyList<PipelineCubeObjectIdentifier> _relatedHierarchies;
        private readonly IReadOnlyList<PipelineCubeObjectIdentifier> _relatedColumns;

        public PipelineAnalyticsDependentViewModel(
            ResourceProperties analyticsResourceProperties,
            IResourceViewIndex resourceViewIndex,
            IReadOnlyList<PipelineCubeObjectIdentifier> relatedHierarchies,
            IReadOnlyList<PipelineCubeObjectIdentifier> relatedColumns) {

            _analyticsResourceProperties = analyticsResourceProperties;
            _resourceViewIndex = resourceViewIndex;
            _relatedHierarchies = relatedHierarchies;
            _relatedColumns = relatedColumns;
        }


        /// <summary>
        /// Name and Description show only the default-culture text, not other localized values.
        /// </summary>
        public string Name => _analyticsResourceProperties.Name.DefaultCultureValue;

        public Guid ResourceId => _analyticsResourceProperties.Id;

        /// <summary>
        /// The icon is resolved on each read: the index picks the view registered for the resource
        /// type, and that view derives the path from these same properties.
        /// </summary>
        public ContentPath IconPath => _resourceViewIndex[_analyticsResourceProperties.ResourceType].IconPath(_analyticsResourceProperties);

        public string FolderPath => _analyticsResourceProperties.FolderPath;
        
        public string Description => _analyticsResourceProperties.Description.DefaultCultureValue;

        public IReadOnlyList<PipelineCubeObjectIdentifier> RelatedHierarchies => _relatedHierarchies;
        public IReadOnlyList<PipelineCubeObjectIdentifier> RelatedColumns => _relatedColumns;
    }
}
