/*
 * Signals that a lookup met a local relationship provider reference for a foreign key that is not
 * the host pipeline. The message names both.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class LocalRelationshipProviderReferenceNotExpectedException : Exception
    {
        public LocalRelationshipProviderReferenceNotExpectedException(string hostName,
                                                                      string fkName)
            : base($"Shouldn't see a local reference when FK ({fkName}) is not the host pipeline ({hostName})")
        {
        }
    }
}
