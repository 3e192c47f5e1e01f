/*
 * Uses visitor double dispatch to choose a factory that turns a sub-resource id into a summary
 * reference of the same kind as the visited summary. An empty summary gives empty references, a
 * persisted summary gives persisted references for the id, and a disconnected set gives a view of
 * that set filtered to the id.
 */
using System;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class SubResourceSummaryReferenceFactoryVisitor
        : ISubResourceSummaryReferenceFactoryVisitor
    {
        public ISubResourceSummaryReferenceFactory Visit(EmptyResourceSummary summaryReference)
        {
            return new EmptyResourceSummaryFactory();
        }

        public ISubResourceSummaryReferenceFactory Visit(PersistedResourceSummary summaryReference)
        {
            return new PersistedResourceSummaryFactory();
        }

        public ISubResourceSummaryReferenceFactory Visit(IDisconnectedResourceSetSummary summaryReference)
        {
            // This is the only factory that keeps the visited summary, because its results must
            // wrap the parent set.
            return new DisconnectedResourceSetSummaryFactory(summaryReference);
        }

        private class EmptyResourceSummaryFactory
            : ISubResourceSummaryReferenceFactory
        {
            public IResourceSummaryReference Create(Guid id)
            {
                // The id is ignored, so every call gives an empty summary.
                return new EmptyResourceSummary();
            }
        }

        private class PersistedResourceSummaryFactory
            : ISubResourceSummaryReferenceFactory
        {
            public IResourceSummaryReference Create(Guid id)
            {
                return new PersistedResourceSummary(id, null);
            }
        }

        private class DisconnectedResourceSetSummaryFactory
            : ISubResourceSummaryReferenceFactory
        {
            private IDisconnectedResourceSetSummary _summaryReference;

            public DisconnectedResourceSetSummaryFactory(IDisconnectedResourceSetSummary summaryReference)
            {
                _summaryReference = summaryReference;
            }

            public IResourceSummaryReference Create(Guid id)
            {
                // Each call wraps the same stored set with a different id.
                return new FilteredDisconnectedResourceSetSummary(_summaryReference, id);
            }
        }
    }
}
