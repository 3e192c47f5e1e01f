using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ExcelAddIn
{
    /// <summary>
    /// Finds the model resource behind a cube connection, or null when no model builds that cube
    /// (written from CubeToModelResourceLocator and ProcessQueryApiController).
    /// </summary>
    public interface ICubeToModelResourceLocator
    {
        ModelResource? GetModelResource(ICubeConnectionInfo connection);
    }
}
