/*
 * Builds the flat objects that carry cube connection mappings to the browser.
 * ClientConnectionMappingFactory fills a ClientConnectionMapping in two parts. The "original"
 * properties describe the source database and cube. The data source, database and cube properties
 * come from an ImportCubeMapping's first non-null connection info and its MappedConnectionKey.
 * CreateFromImportedConnections merges imported mappings that compare equal by name into one
 * client object that lists all of their ids. ClientDatabase pairs a database name with a caption
 * that falls back to the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.Resolutions;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	public static class ClientConnectionMappingFactory
	{
		/// <summary>
		/// Wraps the internal Create for a single mapping, so MappingIds holds only that mapping's
		/// UniqueId.
		/// </summary>
		public static ClientConnectionMapping Create(ImportCubeMapping mapping,
			string originalDatabaseName, string originalDatabaseCaption, string originalCubeName, string originalCubeCaption)
		{
			return Create(mapping, new[] { mapping.UniqueId }, originalDatabaseName, originalDatabaseCaption, originalCubeName, originalCubeCaption);
		}

		/// <summary>
		/// Keeps fromClient's ids and original names but takes the data source, database and cube
		/// from the new mapping. Use this to retarget an existing client entry.
		/// </summary>
		public static ClientConnectionMapping Copy(ClientConnectionMapping fromClient, ImportCubeMapping mapping)
		{
			return Create(mapping, fromClient.MappingIds, fromClient.OriginalDatabaseName, fromClient.OriginalDatabaseCaption, fromClient.OriginalCubeName, fromClient.OriginalCubeCaption);
		}

		/// <summary>
		/// Copies the original names as given. It then derives the mapped side from the mapping, so
		/// the mapping and its MappedConnectionKey and Cube must be non-null.
		/// </summary>
		internal static ClientConnectionMapping Create(
			ImportCubeMapping mapping,
			IEnumerable<Guid> mappingIds,
			string originalDatabaseName,
			string originalDatabaseCaption,
			string originalCubeName,
			string originalCubeCaption)
		{
			var client = new ClientConnectionMapping
			{
				MappingIds = mappingIds,
				OriginalDatabaseName = originalDatabaseName,
				OriginalDatabaseCaption = originalDatabaseCaption,
				OriginalCubeName = originalCubeName,
				OriginalCubeCaption = originalCubeCaption,
				RequiresNativeCube = mapping.RequiresNativeCube,
			};

			// Only the first connection info that is not null is used. When every entry is null or
			// the list is empty, DataSourceId and DataSourceName stay null.
			if(mapping.ServerConnectionInfos.Any(info => !ServerConnectionInfo.IsNull(info)))
			{
				client.DataSourceId = mapping.ServerConnectionInfos.First(info => !ServerConnectionInfo.IsNull(info)).Id;
				// A missing Caption yields a null DataSourceName instead of throwing.
				client.DataSourceName = mapping.ServerConnectionInfos.First(info => !ServerConnectionInfo.IsNull(info)).Caption?.Value;
			}

			client.DatabaseItem = new ClientDatabase(mapping.MappedConnectionKey.DatabaseName, mapping.MappedConnectionKey.DatabaseCaption);
			client.CubeId = mapping.MappedConnectionKey.Cube.CubeId;
			// A null cube caption gives a null CubeCaption, which matches the CanBeNull mark on
			// that property.
			client.CubeCaption = ((LocalizableString)mapping.MappedConnectionKey.Cube.Caption)?.Value;
			return client;
		}

		/// <summary>
		/// Copies only the source-side fields. DataSourceId, DatabaseItem, Database, CubeId and
		/// CubeCaption are left at their defaults, ready to be filled for a new target.
		/// </summary>
		public static ClientConnectionMapping CopyNonClientProperties(ClientConnectionMapping other)
		{
			return new ClientConnectionMapping
				   {
					   MappingIds = other.MappingIds,
					   OriginalDatabaseName = other.OriginalDatabaseName,
					   OriginalDatabaseCaption = other.OriginalDatabaseCaption,
					   OriginalCubeName = other.OriginalCubeName,
					   OriginalCubeCaption = other.OriginalCubeCaption,
					   RequiresNativeCube =  other.RequiresNativeCube
				   };
		}
		
		/// <summary>
		/// Lazy query. Example: three imported mappings that the name comparer treats as equal but
		/// that have ids A, B and C give one client. That client is built from the first of the
		/// three and has MappingIds A, B, C.
		/// </summary>
		public static IEnumerable<ClientConnectionMapping> CreateFromImportedConnections(IEnumerable<ImportCubeMapping> importCubeMappings)
		{
			return importCubeMappings
				.GroupBy(m => m, new ImportCubeMappingNameComparer())
				.Select(mappings =>
					    {
						    // The group key is the first mapping seen in the group, so its
						    // connection infos and mapped key speak for the whole group.
						    ImportCubeMapping mapping = mappings.Key;
						    ClientConnectionMapping client = Create(mapping,
							    mapping.OriginalConnectionKey.DatabaseName,
							    mapping.OriginalConnectionKey.DatabaseCaption,
							    mapping.OriginalConnectionKey.CubeName,
							    mapping.OriginalConnectionKey.CubeCaption);
						    // Replaces the single id that Create set. The result is a deferred
						    // query over the group, not a copied list.
						    client.MappingIds = mappings.Select(groupedMapping => groupedMapping.UniqueId);
						    return client;
					    });
		}
	}

	/// <summary>
	/// Used with JsonConvert.SerializeObject to serialize this class as an object so it can be
	/// JSON.parsed on the client.
	/// </summary>
	public class ClientConnectionMapping
	{
		// there can be multiple mappings with the same group info but different
		// security guids, so we need to keep them all in the dialog and only remap
		// one of them.
		public IEnumerable<Guid> MappingIds { get; set; }

		public string OriginalDatabaseName { get; set; }
		public string OriginalDatabaseCaption { get; set; }
		public string OriginalCubeName { get; set; }
		public string OriginalCubeCaption { get; set; }
		public bool RequiresNativeCube { get; set; }

		/// <summary>
		/// Stays null when the mapping has no non-null connection info.
		/// </summary>
		public Guid? DataSourceId { get; set; }
		public string DataSourceName { get; set; }

		public ClientDatabase DatabaseItem { get; set; }
		public string Database { get; set; }

		public string CubeId { get; set; }
		[CanBeNull]
		public string CubeCaption { get; set; }
	}

	/// <summary>
	/// Container for a database and it's caption for the DropDownList in the AddNew Connection Dialog
	/// </summary>
	public class ClientDatabase
	{
		/// <summary>
		/// A null caption falls back to the name, so the drop-down always has display text.
		/// </summary>
		public ClientDatabase(string name, string caption)
		{
			Name = name;
			Caption = caption ?? name;
		}

		[ForXmlSerializationOnly]
		public ClientDatabase()
		{
		}

		/// <summary>
		/// The physical database name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The display caption of the database
		/// </summary>
		public string Caption { get; set; }
	}
}
