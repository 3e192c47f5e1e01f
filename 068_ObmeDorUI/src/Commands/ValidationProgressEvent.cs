/*
 * Client event carrying a validation result, its sequence number and whether validation is still
 * running.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class ValidationProgressEvent : IClientEvent
{
    public ValidationResultViewModel? Result { get; set; }

    public int SequenceNumber { get; set; }

    public bool IsRunning { get; set; }
}
