/*
 * Tests copy and move transactions against a mocked resource repository and a stubbed resource
 * service. A copied folder that has the same name as one in the destination is merged into it. A
 * copied resource that clashes with an existing one replaces it under a new id, and the id map
 * records both changes. A move onto a taken name either throws or replaces the existing resource,
 * depending on the conflict mode. Parent links are set by id only, and Children answers child
 * searches from the listed pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class ResourceTransactionTests
    {
        /// <summary>
        /// A copied folder that meets a folder of its name merges into it; its report overwrites the report there and
        /// lands under the existing folder with a new id (the map names it).
        /// </summary>
        [Fact]
        public void ACopiedSetMergesIntoTheDestinationWithNewIds()
        {
            ResourceTypeInfoManager.Instance = new BlobTests.BlobOnlyTypes();
            var destination = new Folder("Target");
            // The destination already holds Target/Sales/Report, and the copied set below is
            // Sales/Report, so both names clash.
            var existingFolder = ChildOf(new Folder("Sales"), destination);
            var existingReport = ChildOf(Report(), existingFolder);
            var folder = new Folder("Sales");
            var report = ChildOf(Report(), folder);
            // The old id is kept because the transaction changes report.Id while processing.
            var oldReportId = report.Id;
            var repository = new Mock<IResourceRepository>();
            var created = new List<Resource>();
            // Every resource passed to Create is recorded, so the test can check exactly what was
            // created.
            repository.Setup(r => r.Create(It.IsAny<Resource>())).Callback<Resource>(created.Add);
            var resources = Children((destination, existingFolder), (existingFolder, existingReport));

            var result = new CopyResourceTransaction(repository.Object, resources, Mock.Of<ISensitiveInfoCleaner>(), Mock.Of<IResourceImportOrPasteHandler>())
                .Process(new DisconnectedResourceSet(new DirectlyPreparedResourceSet(new Resource[] { folder, report }, Enumerable.Empty<Resource>())), destination, ConflictResolution.MergeAndOverwrite);

            // Only the report is created; the copied Sales folder is merged into the existing one,
            // not created.
            Assert.Equal(new Resource[] { report }, created);
            Assert.NotEqual(oldReportId, report.Id);
            Assert.Equal(existingFolder.Id, report.ParentId);
            Assert.Equal(report.Id, result.OldToNewResourceIdMap[oldReportId]);
            // The merged folder maps to the existing folder's id, not to a new one.
            Assert.Equal(existingFolder.Id, result.OldToNewResourceIdMap[folder.Id]);
            // The report that was already there is deleted as part of the overwrite.
            repository.Verify(r => r.Delete(existingReport));
        }

        /// <summary>
        /// A move onto a name that is taken is refused by Abort and replaces the resource there by MergeAndOverwrite.
        /// </summary>
        [Fact]
        public void AMoveRefusesOrOverwritesPerTheConflictMode()
        {
            ResourceTypeInfoManager.Instance = new BlobTests.BlobOnlyTypes();
            var destination = new Folder("Target");
            var existing = ChildOf(Report(), destination);
            // The source folder of the moved report is not in the stub's pairs, so it is never
            // searched.
            var moved = ChildOf(Report(), new Folder("Elsewhere"));
            var repository = new Mock<IResourceRepository>();
            var resources = Children((destination, existing));
            // Children sets up only the pairs' children, so the moved report's lookup is added to
            // the same mock through Mock.Get.
            Mock.Get(resources).Setup(s => s.GetResourceForWrite(moved.Id)).Returns(moved);
            var transaction = new MoveResourceTransaction(repository.Object, resources);

            Assert.Throws<InvalidClipboardOperationException>(() => transaction.MoveResources(new[] { moved.Id }, destination, ConflictResolution.Abort));
            // Abort fails before any SystemMove is made.
            repository.Verify(r => r.SystemMove(It.IsAny<Resource>(), It.IsAny<Resource>()), Times.Never);

            transaction.MoveResources(new[] { moved.Id }, destination, ConflictResolution.MergeAndOverwrite);
            // MergeAndOverwrite deletes the existing same-named report and then moves the new one
            // into the destination.
            repository.Verify(r => r.Delete(existing));
            repository.Verify(r => r.SystemMove(moved, destination));
        }

        private static Blob Report() => new Blob { Name = new Localization.LocalizableString("Report") };

        /// <summary>
        /// Child searches ignore the filters and return the children whose parent id matches, as a
        /// new list on each call. A parent with no pairs gets an empty list. GetResourceForWrite is
        /// set up for every listed child.
        /// </summary>
        private static IInsecureResourceService Children(params (Resource Parent, Resource Child)[] pairs)
        {
            var service = new Mock<IInsecureResourceService>();
            service.Setup(s => s.SearchChildResources(It.IsAny<Guid>(), It.IsAny<ISearchFilter[]>())).Returns<Guid, ISearchFilter[]>((id, _) => pairs.Where(p => p.Parent.Id == id).Select(p => p.Child).ToList());
            foreach (var (_, child) in pairs) service.Setup(s => s.GetResourceForWrite(child.Id)).Returns(child);
            return service.Object;
        }

        /// <summary>
        /// Sets only the parent reference by id and returns the same child, so setup lines can
        /// chain.
        /// </summary>
        private static T ChildOf<T>(T child, Resource parent) where T : Resource
        {
            child.Properties.Parent = new PersistedObjectReference<Resource>(parent.Id);
            return child;
        }
    }
}
