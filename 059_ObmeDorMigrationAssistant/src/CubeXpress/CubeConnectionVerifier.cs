/*
 * Checks that a named database on an Analysis Services server has what a CubeXpress cube needs,
 * throwing InvalidCubeStateException at the first missing part: the database, then a cube, a data
 * source view and a data source.
 */
using System;
using System.Linq;
using Microsoft.AnalysisServices;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
	public class CubeConnectionVerifier
	{
		public void VerifyConnectionValid(Server server, string databaseName)
		{
			if (databaseName == null)
			{
				throw new ArgumentNullException("databaseName");
			}

			var database = server.Databases.FindByName(databaseName);

			if (database == null)
			{
				throw new InvalidCubeStateException("The database (" + databaseName + ") does not exist on the server");
			}

			// Each check only needs one item to exist, so FirstOrDefault over the cast collection
			// serves as an emptiness test.
			if (database.Cubes.Cast<Microsoft.AnalysisServices.Cube>().FirstOrDefault() == null)
			{
				throw new InvalidCubeStateException(
					"This is not a valid Pelvazo CubeXpress cube, no cube exists in the given database.");
			}

			if (database.DataSourceViews.Cast<Microsoft.AnalysisServices.DataSourceView>().FirstOrDefault() == null)
			{
				throw new InvalidCubeStateException("This is not a valid Pelvazo CubeXpress cube, no datasource view exists.");
			}

			if (database.DataSources.Cast<Microsoft.AnalysisServices.DataSource>().FirstOrDefault() == null)
			{
				throw new InvalidCubeStateException("This is not a valid Pelvazo CubeXpress cube, no data source exists.");
			}
		}
	}
}
