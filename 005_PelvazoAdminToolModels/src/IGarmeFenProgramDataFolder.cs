using Pelvazo.IisManager.Models;

namespace Pelvazo.AdminTool.Models
{
    /// <summary>
    /// The portal's data folder of a deployed website or application; the admin tool program
    /// hands it in.
    /// </summary>
    public interface IGarmeFenProgramDataFolder
    {
        /// <summary>
        /// Removes the data that the removed application left.
        /// </summary>
        void Delete(SiteModel site, ApplicationIdentifier applicationIdentifier);
    }
}
