/*
 * Asynchronously updates an enum for a model id and pipeline; a cancellation token can stop it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPicklistUpdater
    {
        Task UpdateEnum(Guid modelId, IPipeline pipeline, CancellationToken cancellationToken);
    }
}
