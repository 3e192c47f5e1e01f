/*
 * Web-service result for a KPI, with actual, previous and target values and other pins as strings;
 * results count as successful unless built through Failure.
 */
namespace GarmeFen.Portal.WebServices.v60
{
    using System.Collections.Generic;
    using System.Linq;

    public class KpiWebServiceResult : WebServiceResult
    {
        public KpiWebServiceResult()
        {
            Success = true;
        }

        public KpiWebServiceResult(string actual, string previous, string target, IEnumerable<string> otherPins)
        {
            Success = true;
            Actual = actual;
            Previous = previous;
            // ToArray copies otherPins into a fixed array, and a null sequence throws here.
            OtherPins = otherPins.ToArray();
            Target = target;
        }

        public string Actual { get; set; }

        public string Previous { get; set; }

        public string[] OtherPins { get; set; }

        public string Target { get; set; }

        /// <summary>
        /// Sets only Success and Message; all KPI values stay null.
        /// </summary>
        public static KpiWebServiceResult Failure(string message)
        {
            return new KpiWebServiceResult { Success = false, Message = message };
        }
    }
}
