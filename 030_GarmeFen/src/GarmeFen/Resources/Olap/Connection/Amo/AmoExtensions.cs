using Microsoft.AnalysisServices;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    /// <summary>
    ///     Some extension methods on Microsoft AMO types.
    /// </summary>
    public static class AmoExtensions
    {
        /// <summary>
        ///     Gets the caption of a database. 
        /// </summary>
        /// <param name="database">The database.</param>
        public static string Caption(this Database database) =>
            database.Annotations.Find(AnnotationNames.DatabaseNameAnnotationName)?.Value.InnerText ?? database.Name;
    }
}
