using System;
using System.Globalization;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Tells whether a tabular database was published from another version of the model than the current one, from
    /// the published version annotation TabularDatabaseAnnotator writes on its model.
    /// </summary>
    public interface ITabularCubePublishModelVersionRetriever
    {
        bool IsCubeOutOfDate(Database database);
    }

    [InstancePerDependency(As = new[] { typeof(ITabularCubePublishModelVersionRetriever) })]
    public class TabularCubePublishModelVersionRetriever : ITabularCubePublishModelVersionRetriever
    {
        private readonly IPublishedModelVersionProvider _modelVersionProvider;

        public TabularCubePublishModelVersionRetriever(IPublishedModelVersionProvider modelVersionProvider)
        {
            _modelVersionProvider = modelVersionProvider;
        }

        /// <summary>
        /// A database without the annotation, or with one that does not parse, is out of date.
        /// </summary>
        public bool IsCubeOutOfDate(Database database)
        {
            var value = database.Model?.Annotations.Find(AnnotationNames.PublishedVersionAnnotationName)?.Value;
            if (value == null || !value.StartsWith(TabularDatabaseAnnotator.PublishedVersionPrefix, StringComparison.Ordinal))
            {
                return true;
            }

            return !DateTime.TryParse(value.Substring(TabularDatabaseAnnotator.PublishedVersionPrefix.Length), CultureInfo.InvariantCulture,
                       DateTimeStyles.RoundtripKind, out var publishedVersion)
                   || publishedVersion != _modelVersionProvider.PublishedModelVersion;
        }
    }
}
