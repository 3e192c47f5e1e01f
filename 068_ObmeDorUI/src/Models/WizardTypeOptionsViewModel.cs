/*
 * Exposes read-only, wizard-facing values that are computed on each read from a
 * ModelWizardResource and a licensed-features provider, both supplied at construction. Nothing is
 * cached, so later changes to the resource or to licensing show up on the next property read.
 */
using OneOf;
using Pelvazo.Attributes;
using GarmeFen.Licensing;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class WizardTypeOptionsViewModel
    {
        private ModelWizardResource _modelWizardResource;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

        public WizardTypeOptionsViewModel(ModelWizardResource modelWizardResource, ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            _modelWizardResource = modelWizardResource;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }

        public string StartingDataSourcePackageId
        {
            get { return _modelWizardResource.RequestedDatasourcePackageId; }
        }

        public bool HasExistingModel
        {
            get { return _modelWizardResource.IsExistingModel; }
        }

        public bool HasParentDataSource
        {
            // True for any non-null parent id; only null means no parent.
            get { return _modelWizardResource.ParentDataSourceId != null; }
        }

        public bool LiteSolutionsOnly
        {
            // Asks the provider about the "Feature.LiteSolutions" key on every read.
            get { return _licensedFeaturesProvider.IsLicensed("Feature.LiteSolutions"); }
        }
    }
}
