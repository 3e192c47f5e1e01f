/*
 * Stores deployment data as JSON in a folder's Notes; writing saves the folder and broadcasts a
 * progress event, while reading falls back to blank info with a Complete state.
 */
using System;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Serilog;
using GarmeFen.Core.Resources;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
  [SingleInstance(As = new[] { typeof(ISolutionDeploymentDataStore) })]
  public class SolutionDeploymentDataStore : ISolutionDeploymentDataStore
  {
    private readonly ILogger                 logger;
    private readonly IClientMessageSender    clientMessageSender;
    private readonly ISystemResourceRepository resourceRepository;

    public SolutionDeploymentDataStore
    ( ILogger logger
    , IClientMessageSender clientMessageSender
    , ISystemResourceRepository resourceRepository
    )
    {
      this.logger              = logger;
      this.clientMessageSender = clientMessageSender;
      this.resourceRepository  = resourceRepository;
    }

    public DeploymentData Get(Folder folder)
    {
      try
      {
        // Null or empty Notes means nothing was stored, which is treated the same as a finished
        // deployment.
        if (string.IsNullOrEmpty(folder.Notes))
        {
          return new DeploymentData(DeploymentInfo.CreateBlank(), new Complete());
        }

        var settings = JsonSettings.Persistence;
        settings.SerializationBinder = new ValriRiaNamespaceSerializationBinder();
        return folder.Notes.PelvazoFromJson<DeploymentData>(settings);
      }
      catch (Exception e)
      {
        // Any read or parse failure is logged and reported as a completed deployment instead of
        // being thrown.
        logger.Warning(e, "Failed to read deployment state from solution folder, assuming the last deployment completed");
        // This data is completely non-critical
        return new DeploymentData(DeploymentInfo.CreateBlank(), new Complete());
      }
    }

    public void Set(Folder folder, DeploymentData data)
    {
      // Notes is overwritten wholesale, so any earlier text in it is lost.
      folder.Notes = data.PelvazoToPersistedJson();
      resourceRepository.SystemSave(folder);
      // The broadcast comes after the save, so if the save throws, no progress event is sent.
      clientMessageSender.Broadcast(new SolutionUpgradeProgressEvent(data.State.ToProgressEnum()));
    }
  }
}
