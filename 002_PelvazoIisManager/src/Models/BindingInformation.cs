/*
 * Holds an IIS binding triple of IP address, port and host, and converts it to and from the
 * "ip:port:host" text form.
 */
using System;

namespace Pelvazo.IisManager.Models
{
    public class BindingInformation
    {
        public string IpAddress { get; set; } = "*";

        public int Port { get; set; }

        public string Host { get; set; } = string.Empty;

        public BindingInformation()
        {
        }

        public BindingInformation(string ipAddress, int port, string host)
        {
            IpAddress = ipAddress;
            Port = port;
            Host = host;
        }

        /// <summary>
        /// Splits on every colon and reads only the first three parts, so "*:8080:shop" gives
        /// IpAddress "*", Port 8080 and Host "shop". Fewer than three parts throws, and a port that
        /// isn't a number throws from int.Parse.
        /// </summary>
        public static BindingInformation Parse(string bindingInformation)
        {
            var vals = bindingInformation.Split(new[] { ":" }, StringSplitOptions.None);
            var ipAddress = vals[0];
            var port = int.Parse(vals[1]);
            var host = vals[2];
            return new BindingInformation(ipAddress, port, host);
        }

        /// <summary>
        /// The output has the same three-part layout that Parse reads, so defaults become "*:0:".
        /// </summary>
        public override string ToString()
        {
            return $"{IpAddress}:{Port}:{Host}";
        }
    }
}
