/*
 * Serves two script-callable web methods for gauges, each building a KpiController from the
 * client's state pocket key. RequestGaugeUrl asks it for a gauge at the requested size under the
 * session read lock and returns a GaugeClientReturn. SetParallelLevel stores a level on the
 * controller's resource query under the session write lock.
 */
using System;

using System.Web;
using System.Web.Services;
using System.Web.Script.Services;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [ScriptService]
    [GenerateScriptType( typeof( GaugeClientReturn ) )]
    public class GaugeRequest : WebService
    {

        [WebMethod]
        public GaugeClientReturn RequestGaugeUrl( string statePocketKey, float width, float height )
        {
            using( WebServiceHelper.AcquireSessionReadLock() )
            {
                var gaugeController = new	KpiController( statePocketKey );
                // Fractional sizes round up, so a 120.2 by 80 request becomes 121 by 80.
                return	gaugeController.GetGauge( (int) Math.Ceiling( width ), (int) Math.Ceiling( height ) );
            }
        }
				
        [WebMethod]
				public void SetParallelLevel( string statePocketKey, string level )
				{
					// Takes the write lock because this call changes query state reached through
					// the key.
					using( WebServiceHelper.AcquireSessionWriteLock() )
					{
						var gaugeController = new	KpiController( statePocketKey );
            gaugeController.ResourceInstance.Query.ParallelInLevel = level;
					}
				}
				}

    [Serializable]
	public class GaugeClientReturn
	{
			public string Error { get; set; }
			public string Url { get; set; }
			public string LegendUrl { get; set; }
			public bool DisplayLegendOnHover { get; set; }
			public string TooltipBackgroundColor { get; set; }
		}
}
