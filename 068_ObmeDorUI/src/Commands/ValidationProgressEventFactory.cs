/*
 * Builds the client events that report validation progress, registered as a single shared
 * instance. An initial event has no result and IsRunning true; a progress event wraps a validation
 * result in a view model; a final event has no result and IsRunning false. Each event carries the
 * sequence number passed in.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Commands
{
    [SingleInstance(As = new[] {typeof(IValidationProgressEventFactory)})]
    public class ValidationProgressEventFactory : IValidationProgressEventFactory
    {
        public IClientEvent CreateInitialProgressEvent(int sequenceNumber)
        {
            return new ValidationProgressEvent { Result = null, SequenceNumber = sequenceNumber, IsRunning = true };
        }

        public IClientEvent CreateProgressEvent(IValidationResult result, int sequenceNumber)
        {
            return new ValidationProgressEvent
            {
                Result = new ValidationResultViewModel(result),
                SequenceNumber = sequenceNumber,
                IsRunning = true
            };
        }

        public IClientEvent CreateFinalProgressEvent(int sequenceNumber)
        {
            return new ValidationProgressEvent { Result = null, SequenceNumber = sequenceNumber, IsRunning = false };
        }
    }
}
