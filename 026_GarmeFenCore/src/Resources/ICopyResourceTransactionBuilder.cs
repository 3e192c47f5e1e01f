
/*
 * Fluent builder: each With call returns the builder so calls can chain, supplying the sensitive
 * info cleaner, import or paste handler, copy filter, repository and unique remapper, and Build
 * then produces the ICopyResourceTransaction.
 */
namespace GarmeFen.Core.Resources
{
	public interface ICopyResourceTransactionBuilder
	{
		ICopyResourceTransactionBuilder WithSensitiveInfoCleaner(ISensitiveInfoCleaner sensitiveInfoCleaner);

		ICopyResourceTransactionBuilder WithResourceImportOrPastedHandler(IResourceImportOrPasteHandler importOrPasteHandler);
		ICopyResourceTransactionBuilder WithResourceShouldBeCopied(IResourceShouldBeCopied resourceShouldBeCopied);

		ICopyResourceTransactionBuilder WithResourceRepository(IResourceRepository resourceRepository);
		ICopyResourceTransactionBuilder WithUniqueRemapper(IUniqueRemapper uniqueRemapper);

		ICopyResourceTransaction Build();
	}
}
