using System.Collections.Generic;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Describes a model and its background tasks for remote process management (RemoteModelInfoBuilder).
    /// </summary>
    public interface IRemoteModelInfoBuilder
    {
        RemoteModelInfo CreateRemoteModelInfo(Resources.ModelResource modelResource, IEnumerable<Processing.ModelProcessTask> tasks);
    }
}
