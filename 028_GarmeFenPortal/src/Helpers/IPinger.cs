/*
 * Pings a host name or address and reports IPStatus results as an observable.
 */
using System;
using System.Net.NetworkInformation;

namespace GarmeFen.Portal.Helpers
{
    public interface IPinger
    {
        IObservable<IPStatus> Ping(string hostNameOrAddress);
    }
}
