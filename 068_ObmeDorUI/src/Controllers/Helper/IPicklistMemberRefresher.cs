/*
 * Asynchronously refreshes picklist members for a model resource id and pipeline, given a
 * caller-supplied timeout.
 */
using System;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPicklistMemberRefresher
    {
        Task RefreshPicklistMembers(Guid modelResourceId, IPipeline pipeline, TimeSpan timeout);
    }
}
