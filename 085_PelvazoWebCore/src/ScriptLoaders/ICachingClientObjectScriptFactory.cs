namespace Pelvazo.Web.Core.ScriptLoaders
{
    /// <summary>
    /// Creates client object scripts whose built objects are cached as their builders say.
    /// </summary>
    public interface ICachingClientObjectScriptFactory : IClientObjectScriptFactory
    {
    }
}
