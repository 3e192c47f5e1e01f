/*
 * Removes a model's stored data in three steps: drop the warehouse database, clear the warehouse
 * info recorded on the published model resource, then drop the cube. Before any step it throws if
 * the model server provider reports no servers. Each step logs a warning naming the resource and
 * rethrows on failure, so a failing step stops every later one.
 */
#nullable disable
namespace ObmeDor.UI.Models;
using System;
using Serilog;
using ObmeDor.CubeClient;
using ObmeDor.Core.Warehouse;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing;

public class ModelDataWarehouseDeleter : IModelDataWarehouseDeleter
{
    public ModelDataWarehouseDeleter(
        ILogger logger,
        IFindPublishedModelResource findPublishedModelResource,
        IResourceRepository resourceRepository,
        IModelServerProvider modelServerProvider,
        IWarehouseConnectionProvider modelWarehouseConnectionProvider,
        ICubeConnectionProvider cubeConnectionProvider)
    {
        _logger = logger;
        _findPublishedModelResource = findPublishedModelResource;
        _resourceRepository = resourceRepository;
        _modelServerProvider = modelServerProvider;
        _modelWarehouseConnectionProvider = modelWarehouseConnectionProvider;
        _cubeConnectionProvider = cubeConnectionProvider;
    }

    /// <summary>
    /// Order matters: a failed warehouse drop leaves the published resource's warehouse info and
    /// the cube untouched, and a failed clear leaves the cube in place.
    /// </summary>
    public void DeleteDataWarehouseAndCube(ObmeDor.UI.Resources.IModelResource resource)
    {
        // The server check comes first, so nothing is dropped when no model server exists.
        if (_modelServerProvider.ModelServer.None())
        {
            throw new NoModelServersToDeleteException(resource);
        }

        DropDatabase(resource);
        ClearPublishedModelResourceWarehouseInfo(resource);
        DropCube(resource);
    }

    private void DropDatabase(ObmeDor.UI.Resources.IModelResource resource)
    {
        try
        {
            // The executor comes from the warehouse connection provider, not from the resource,
            // and the using block disposes it even when the drop throws.
            using (var executor = _modelWarehouseConnectionProvider.CreateCommandExecutor())
            {
                executor.DropWarehouse();
            }
        }
        catch (Exception exception)
        {
            _logger.Warning(
                exception,
                "Failed to drop warehouse for {ModelResource}",
                resource.Name.DefaultCultureValue);

            // A bare throw keeps the original stack trace and aborts the remaining steps in
            // DeleteDataWarehouseAndCube.
            throw;
        }
    }

    private void ClearPublishedModelResourceWarehouseInfo(ObmeDor.UI.Resources.IModelResource resource)
    {
        try
        {
            // The callback sets WarehouseInfo to null on the published resource that was found and
            // persists that change with SystemSave.
            _findPublishedModelResource.GetPublishedModelResource(resource)
                .Do(publishedModelResource =>
                {
                    publishedModelResource.WarehouseInfo = null;
                    _resourceRepository.SystemSave(publishedModelResource);
                });
        }
        catch (Exception exception)
        {
            _logger.Warning(
                exception,
                "Failed to clear warehouse info for {ModelResource}",
                resource.Name.DefaultCultureValue);

            throw;
        }
    }

    private void DropCube(ObmeDor.UI.Resources.IModelResource resource)
    {
        try
        {
            // Unlike the warehouse step, this executor is built from the resource's Data, so which
            // cube is dropped depends on that resource.
            using (ICubeCommandExecutor commandExecutor = _cubeConnectionProvider.CreateCommandExecutor(resource.Data))
            {
                commandExecutor.DropDatabase();
            }
        }
        catch (Exception exception)
        {
            _logger.Warning(
                exception,
                "Failed to drop cube for {ModelResource}",
                resource.Name.DefaultCultureValue);

            throw;
        }
    }

    private Serilog.ILogger _logger;
    private IFindPublishedModelResource _findPublishedModelResource;
    private IResourceRepository _resourceRepository;
    private IModelServerProvider _modelServerProvider;
    private IWarehouseConnectionProvider _modelWarehouseConnectionProvider;
    private ICubeConnectionProvider _cubeConnectionProvider;
}

/// <summary>
/// Thrown before any deletion when no model server is available; the message embeds resource.Name
/// as rendered by its string conversion.
/// </summary>
public class NoModelServersToDeleteException : Exception
{
    public NoModelServersToDeleteException(ObmeDor.UI.Resources.IModelResource resource)
        : base($"Unable to find model server for resource: {resource.Name}")
    {
    }
}
