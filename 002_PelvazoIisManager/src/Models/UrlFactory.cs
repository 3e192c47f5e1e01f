/*
 * Builds a browsable URL from a binding and an optional application name.
 */
using System;
using System.Text;

namespace Pelvazo.IisManager.Models
{
    public interface IUrlFactory
    {
        string Create(BindingModel binding, string applicationName);
    }

    public class UrlFactory : IUrlFactory
    {
        public string Create(BindingModel binding, string applicationName)
        {
            var sb = new StringBuilder();

            // An empty host falls back to the lowercased machine name.
            var host =
                string.IsNullOrEmpty(binding.Host)
                    ? Environment.MachineName.ToLowerInvariant()
                    : binding.Host;

            sb.Append(binding.Protocol + "://" + host);

            if (binding.Port != 80)
            {
                sb.Append(":");
                sb.Append(binding.Port);
            }

            if (!string.IsNullOrEmpty(applicationName))
            {
                sb.Append("/");
                sb.Append(applicationName);
            }

            return sb.ToString();
        }
    }
}
