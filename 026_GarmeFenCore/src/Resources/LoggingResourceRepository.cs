/*
 * Wraps the persisted repository and logs each change at Information level through Serilog. Every
 * method delegates first and logs only after the call returns, so a throwing operation leaves no
 * log line. Create, save and delete share one message shape carrying the operation, the resource
 * type and the id. SaveAs, ReplaceResource and SystemMove log messages of their own.
 */
using System;
using GarmeFen.Core.Persistence;
using Serilog;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// The persisted resource repository with each change written to the log: which operation, on which
	/// resource, after it succeeded.
	/// </summary>
	public class LoggingResourceRepository : ILoggingResourceRepository
	{
		private readonly IPersistedResourceRepository _repository;
		private readonly ILogger _log;

		public LoggingResourceRepository(IPersistedResourceRepository repository, ILogger log)
		{
			_repository = repository;
			// ForContext tags every event from this logger with this class as its source context.
			_log = log.ForContext<LoggingResourceRepository>();
		}

		public void SystemCreate(Resource resource)
		{
			_repository.SystemCreate(resource);
			Log(nameof(SystemCreate), resource.Id, resource.Properties.ResourceType);
		}

		public void SystemSave(Resource resource, ResourceRevision revision)
		{
			_repository.SystemSave(resource, revision);
			Log(nameof(SystemSave), resource.Id, resource.Properties.ResourceType);
		}

		public void Create(Resource resource)
		{
			_repository.Create(resource);
			Log(nameof(Create), resource.Id, resource.Properties.ResourceType);
		}

		public ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision)
		{
			ResourceOperation operation = _repository.SaveOrCreate(resource, revision);
			// This logs the operation the repository reports (Save or Create), not the method
			// name.
			Log(operation.ToString(), resource.Id, resource.Properties.ResourceType);
			return operation;
		}

		public RemapResult SaveAs(Resource resource, Guid destinationFolderId, string newName, string newDescription)
		{
			// Captured before the call because ResourceRepository.SaveAs gives the resource a new
			// id. Reading resource.Id afterwards would log the copy's id instead of the source's.
			Guid sourceId = resource.Id;
			RemapResult result = _repository.SaveAs(resource, destinationFolderId, newName, newDescription);
			_log.Information("Resource {SourceId} saved as {NewName} in folder {FolderId}", sourceId, newName, destinationFolderId);
			return result;
		}

		public void Delete(Resource resource)
		{
			_repository.Delete(resource);
			Log(nameof(Delete), resource.Id, resource.Properties.ResourceType);
		}

		public void Delete(ResourceProperties resourceProperties)
		{
			_repository.Delete(resourceProperties);
			Log(nameof(Delete), resourceProperties.Id, resourceProperties.ResourceType);
		}

		public void ReplaceResource(Resource resource, Resource toBeReplaced)
		{
			_repository.ReplaceResource(resource, toBeReplaced);
			_log.Information("Resource {ReplacedId} replaced by {ResourceId}", toBeReplaced.Id, resource.Id);
		}

		public ResourceOperation SystemSaveOrCreate(Resource resource)
		{
			ResourceOperation operation = _repository.SystemSaveOrCreate(resource);
			Log(operation.ToString(), resource.Id, resource.Properties.ResourceType);
			return operation;
		}

		public void SystemMove(Resource resource, Resource parent)
		{
			_repository.SystemMove(resource, parent);
			_log.Information("Resource {ResourceId} moved to {ParentId}", resource.Id, parent.Id);
		}

		/// <summary>
		/// Serilog keeps Operation, ResourceType and ResourceId as named properties, so logged
		/// changes can be filtered by them.
		/// </summary>
		private void Log(string operation, Guid resourceId, string resourceType) =>
			_log.Information("Resource {Operation}: {ResourceType} {ResourceId}", operation, resourceType, resourceId);
	}
}
