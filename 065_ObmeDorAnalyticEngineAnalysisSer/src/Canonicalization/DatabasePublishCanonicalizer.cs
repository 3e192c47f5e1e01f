/*
 * Brings a whole database definition into a fixed order before publishing. Each top-level
 * collection is replaced by a copy sorted by Id: dimensions, cubes, data sources, data source
 * views, roles and database permissions. The outer list of cubes and of data source views is
 * sorted first, and then each item's inner collections are sorted through the injected
 * canonicalizers, so they are visited in Id order. A collection that is null is skipped and stays
 * null. Each step touches a separate collection, so the order of the steps does not change the
 * result.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    [SingleInstance(As = new[] { typeof(IDatabasePublishCanonicalizer) })]
    internal class DatabasePublishCanonicalizer : IDatabasePublishCanonicalizer
    {
        private readonly ICubePublishCanonicalizer cubeCanonicalizer;
        private readonly IDataSourceViewPublishCanonicalizer dataSourceViewCanonicalizer;

        public DatabasePublishCanonicalizer(ICubePublishCanonicalizer cubePublishCanonicalizer, IDataSourceViewPublishCanonicalizer dataSourceViewPublishCanonicalizer)
        {
            cubeCanonicalizer = cubePublishCanonicalizer;
            dataSourceViewCanonicalizer = dataSourceViewPublishCanonicalizer;
        }

        public void Canonicalize(Database database)
        {
            CanonicalizeDimensions(database);
            CanonicalizeCubes(database);
            CanonicalizeDataSources(database);
            CanonicalizeDsvs(database);
            CanonicalizeRoles(database);
            CanonicalizeDatabasePermissions(database);
        }

        private static void CanonicalizeDatabasePermissions(Database database)
        {
            if (database.DatabasePermission == null)
            {
                return;
            }

            database.DatabasePermission = database.DatabasePermission.OrderBy(d => d.Id)
                                                   .ToArray();
        }

        private void CanonicalizeDsvs(Database database)
        {
            if (database.DataSourceViews == null)
            {
                return;
            }

            database.DataSourceViews = database.DataSourceViews.OrderBy(d => d.Id)
                                               .ToArray();

            // Each view goes to the view canonicalizer, which sorts the unique constraints and
            // tables inside its schema. That call does not replace this array, so the sort above
            // holds.
            database.DataSourceViews.ForEach(dataSourceViewCanonicalizer.Canonicalize);
        }

        private void CanonicalizeCubes(Database database)
        {
            if (database.Cubes == null)
            {
                return;
            }

            database.Cubes = database.Cubes.OrderBy(c => c.Id)
                         .ToArray();

            // Each cube then sorts its own dimensions and measure groups, and through them each
            // measure group's relationships.
            database.Cubes.ForEach(cubeCanonicalizer.Canonicalize);
        }

        private static void CanonicalizeDataSources(Database database)
        {
            if (database.DataSources == null)
            {
                return;
            }

            database.DataSources = database.DataSources.OrderBy(d => d.Id)
                                   .ToArray();
        }

        private static void CanonicalizeDimensions(Database database)
        {
            if (database.Dimensions == null)
            {
                return;
            }

            database.Dimensions = database.Dimensions.OrderBy(d => d.Id)
                           .ToArray();
        }

        private static void CanonicalizeRoles(Database database)
        {
            if (database.Roles == null)
            {
                return;
            }

            database.Roles = database.Roles.OrderBy(d => d.Id)
                                             .ToArray();
        }
    }
}
