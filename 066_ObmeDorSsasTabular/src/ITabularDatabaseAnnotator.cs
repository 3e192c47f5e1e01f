using System;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Ssas.Tabular {
    /// <summary>
    /// Reads and writes Pelvazo annotations that record ownership and version data on a tabular
    /// database.
    /// </summary>
    public interface ITabularDatabaseAnnotator {
        void CreateModelWithPelvazoAnnotation(Database db, IReadOnlyDatabaseOwner databaseOwner);
        void UpdatePelvazoAnnotationOnDatabase(Database db, IReadOnlyDatabaseOwner databaseOwner);
        /// <summary>
        /// Returns a Maybe, so callers must handle a data source that carries no annotation.
        /// </summary>
        Maybe<Annotation> GetPelvazoAnnotationOnDataSource(Database db);
        void SetLastProcessedTime(Database db, DateTime time);
        void SetPublishedModelVersion(Database db, DateTime modelVersion);
    }
}
