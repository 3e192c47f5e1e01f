/*
 * Signals that the slicing connection a publication relies on cannot be found, with a fixed
 * message saying it may have been deleted.
 */
using System;

namespace GarmeFen.Resources.PublicationRules
{
    internal class PublicationSlicingConnectionNotFoundException : Exception
    {
        public PublicationSlicingConnectionNotFoundException()
            : base("The slicing connection for the publication could not be found. It may have been deleted.")
        {
        }
    }
}
