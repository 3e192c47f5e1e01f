using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    /// <summary>
    /// The print measurement's page didn't load (PhantomMeasurementApp turns that execution failure into this); the
    /// message is the one the user is shown.
    /// </summary>
    public class PhantomMeasurementFailedException : LocalizedException
    {
        public PhantomMeasurementFailedException(string message)
            : base(message, message)
        {
        }
    }
}
