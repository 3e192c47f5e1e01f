/*
 * Turns a prepared resource set into a Base64 string of the exported bytes at the latest export
 * version, or null when the set has no resources.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;


namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
	public class SolutionResourceExporter : ISolutionResourceExporter
	{
		private IImportExport importExport;


		public SolutionResourceExporter(IImportExport importExport)
		{
			this.importExport = importExport;
		}


		public string ExportResources(IPreparedResourceSet resourceSet)
		{
			if (resourceSet.AllResources.None())
				return null;

			var zipBytes = importExport.Export(resourceSet, true, ExportVersion.Latest);

			return Convert.ToBase64String(zipBytes);
		}
	}
}
