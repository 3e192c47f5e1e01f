/*
 * Builds client events reporting validation progress: a start event, an event for one validation
 * result, and a final event, each tagged with a caller-supplied sequence number.
 */
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Commands {
    public interface IValidationProgressEventFactory {
        IClientEvent CreateProgressEvent(IValidationResult result, int sequenceNumber);
        IClientEvent CreateFinalProgressEvent(int sequenceNumber);
        IClientEvent CreateInitialProgressEvent(int sequenceNumber);
    }
}
