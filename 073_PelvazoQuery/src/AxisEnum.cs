using Pelvazo.Serialization;

namespace Pelvazo.Query
{
    /// <summary>
    /// This is the earlier enum which we currenlty use throughout Pelvazo. The values correspond to Microsoft.PowerAnalysisServices.AdomdClient.AxisEnum values.
    /// </summary>
    public enum AxisEnum
    {
        /// <summary>
        /// Filter axis is moved to PPAS.AxisEnum.
        /// </summary>
        None = -1,

        /// <summary>
        /// default(AxisEnum) is Columns, not None, because None is -1 and Columns is 0.
        /// </summary>
        Columns = 0,
        Rows,

        /// <summary>
        /// Pages is 2, so Filter after it takes 3.
        /// </summary>
        Pages,

        /// <summary>
        /// Seam between LR use of AxisEnum and that which is wired into AdomdClient.
        /// </summary>
        Filter,
    }
}
