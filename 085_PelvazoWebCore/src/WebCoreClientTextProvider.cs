/*
 * Registered as a single instance behind IClientTextProvider. It exposes localized client text by
 * wrapping each of a fixed set of resource managers in a ResourceManagerTextCollectionProvider.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Licensing;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Models;

namespace Pelvazo.Web.Core
{    
    [SingleInstance(As = new []{typeof(IClientTextProvider)})]
    public class WebCoreClientTextProvider : IClientTextProvider
    {
        public IEnumerable<ITextCollectionProvider> TextCollectionProviders
        {
            // This is an iterator, so each enumeration of the property creates fresh provider
            // objects. Consumers receive them lazily, in the order they are yielded.
            get
            {
                // Each text resource class contributes its ResourceManager. Text from a class that
                // is not listed here is not offered to clients through this provider.
                yield return new ResourceManagerTextCollectionProvider(FormText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(BackgroundTasksText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(AnalysisServicesConnectionText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ColorPickerText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ViewTableText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(NgTagsInputText.ResourceManager);

                // The blank lines only separate groups of related text classes. Every yield is
                // treated the same way, and order is the only difference.
                yield return new ResourceManagerTextCollectionProvider(CoreSettingsText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CoreResourceText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(FolderText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(WebCoreText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ConnectAsAccountText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(SecurityText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CubeServerTypeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(WarehouseServerTypeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ResourceCategoryText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(LicensingText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(LicenseUserTypeText.ResourceManager);

                // Both reason texts are yielded last, after every other text collection.
                yield return new ResourceManagerTextCollectionProvider(SkipOnDemandRefreshViewModelReasonText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(UnsupportedOnDemandRefreshViewModelReasonText.ResourceManager);
            }
        }
    }
}
