namespace Pelvazo.Web.Core.WebFarm
{
    /// <summary>
    /// The web farm configuration read from the settings without their cache, for code that must
    /// see a change at once (e.g. while the farm is being set up).
    /// </summary>
    public interface IUncachedWebFarmConfiguration : IWebFarmConfiguration
    {
    }
}
