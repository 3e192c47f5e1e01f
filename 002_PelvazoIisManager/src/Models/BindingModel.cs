/*
 * Reduces an IIS Binding to its protocol, host and endpoint port.
 */
using Microsoft.Web.Administration;
using Binding = Microsoft.Web.Administration.Binding;

namespace Pelvazo.IisManager.Models
{
    public class BindingModel
    {
        public string Protocol;
        public int Port;
        public string Host;

        public BindingModel()
        { }

        public BindingModel(Binding binding)
        {
            Protocol = binding.Protocol;
            Host = binding.Host;
            // This reads EndPoint without a null check; SiteModelFactory only passes bindings
            // whose EndPoint is not null.
            Port = binding.EndPoint.Port;
        }
    }
}
