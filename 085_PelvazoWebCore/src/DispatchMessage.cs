/*
 * Pairs a dispatch identifier with an untyped, settable data payload.
 */
namespace Pelvazo.Web.Core
{
    public class DispatchMessage
    {
        public string DispatchId { get; set; }
        public object Data { get; set; }
    }
}
