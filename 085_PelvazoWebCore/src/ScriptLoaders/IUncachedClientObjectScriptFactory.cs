namespace Pelvazo.Web.Core.ScriptLoaders
{
    /// <summary>
    /// Creates client object scripts that build their object again each time.
    /// </summary>
    public interface IUncachedClientObjectScriptFactory : IClientObjectScriptFactory
    {
    }
}
