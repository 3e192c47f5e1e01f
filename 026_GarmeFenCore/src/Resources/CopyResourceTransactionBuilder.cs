/*
 * Collects the collaborators a copy transaction needs and passes them to a new
 * CopyResourceTransaction on Build. The constructor takes them from the container. Each With
 * method overwrites one field and returns the same builder, so calls chain before Build. The
 * filter for which resources get copied stays null until WithResourceShouldBeCopied sets it. The
 * builder is registered per dependency, so each resolve gets a fresh builder and one caller's With
 * overrides never reach another's.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Starts from the container's repository, sensitive info cleaner, import/paste handler and unique remapper (every
    /// resource copied); each With method replaces one of them for the transaction Build makes.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICopyResourceTransactionBuilder) })]
    public class CopyResourceTransactionBuilder : ICopyResourceTransactionBuilder
    {
        // Readonly, and no With method replaces it, so every built transaction gets the injected
        // resource service.
        private readonly IInsecureResourceService resourceService;
        private IResourceRepository resourceRepository;
        private ISensitiveInfoCleaner sensitiveInfoCleaner;
        private IResourceImportOrPasteHandler importOrPasteHandler;
        private IResourceShouldBeCopied resourceShouldBeCopied;
        private IUniqueRemapper uniqueRemapper;

        // The remapper defaults to null, so Build passes null for it unless the container or
        // WithUniqueRemapper supplies one.
        public CopyResourceTransactionBuilder(IResourceRepository resourceRepository, IInsecureResourceService resourceService, ISensitiveInfoCleaner sensitiveInfoCleaner, IResourceImportOrPasteHandler importOrPasteHandler, IUniqueRemapper uniqueRemapper = null)
        {
            this.resourceRepository = resourceRepository;
            this.resourceService = resourceService;
            this.sensitiveInfoCleaner = sensitiveInfoCleaner;
            this.importOrPasteHandler = importOrPasteHandler;
            this.uniqueRemapper = uniqueRemapper;
        }

        public ICopyResourceTransactionBuilder WithSensitiveInfoCleaner(ISensitiveInfoCleaner sensitiveInfoCleaner) { this.sensitiveInfoCleaner = sensitiveInfoCleaner; return this; }

        public ICopyResourceTransactionBuilder WithResourceImportOrPastedHandler(IResourceImportOrPasteHandler importOrPasteHandler) { this.importOrPasteHandler = importOrPasteHandler; return this; }

        public ICopyResourceTransactionBuilder WithResourceShouldBeCopied(IResourceShouldBeCopied resourceShouldBeCopied) { this.resourceShouldBeCopied = resourceShouldBeCopied; return this; }

        public ICopyResourceTransactionBuilder WithResourceRepository(IResourceRepository resourceRepository) { this.resourceRepository = resourceRepository; return this; }

        public ICopyResourceTransactionBuilder WithUniqueRemapper(IUniqueRemapper uniqueRemapper) { this.uniqueRemapper = uniqueRemapper; return this; }

        // Fields are not reset, so building twice gives both transactions the same collaborators,
        // including any overrides set earlier.
        public ICopyResourceTransaction Build() => new CopyResourceTransaction(resourceRepository, resourceService, sensitiveInfoCleaner, importOrPasteHandler, resourceShouldBeCopied, uniqueRemapper);
    }
}
