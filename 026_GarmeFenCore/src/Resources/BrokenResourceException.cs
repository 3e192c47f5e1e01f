/*
 * Signals a broken resource, giving the base exception a fixed message and a localized error text.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Resources
{
    public class BrokenResourceException : LocalizedException
    {
        public BrokenResourceException()
            : base("Broken resource", CoreResourceText.Error_BrokenResource)
        {
        }
    }
}
