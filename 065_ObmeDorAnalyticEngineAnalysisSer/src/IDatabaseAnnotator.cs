using Microsoft.AnalysisServices;
using System;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IDatabaseAnnotator
    {
        /// <summary>
        /// Creates the data source together with its annotation. Use
        /// UpdatePelvazoAnnotationOnDataSource when the data source already exists.
        /// </summary>
        void CreateDataSourceWithPelvazoAnnotation(Database db, IReadOnlyDatabaseOwner databaseOwner);
        void UpdatePelvazoAnnotationOnDataSource(Database db, IReadOnlyDatabaseOwner databaseOwner);
        Annotation GetPelvazoAnnotationOnDataSource(Database db);
        /// <summary>
        /// Stores the time as an annotation on the database.
        /// </summary>
        void SetLastProcessedTime(Database db, DateTime time);
        void SetWarehouseProcessedWithWarnings(Database db, bool warehouseProcessedWithWarnings);
    }
}
