/*
 * A client event that carries a progress message tagged with the id of the client folder it
 * concerns; the constructor sets both values.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers {
    [UsedInTypeScript]
    public class SolutionTestProgressEvent : IClientEvent {
        public SolutionTestProgressEvent(Guid clientFolderId, string message) {
            ClientFolderId = clientFolderId;
            Message = message;
        }
        
        public Guid ClientFolderId { get; set; }
        public string Message { get; set; }
    }
}
