/*
 * Abstract base of all license restrictions. Every subclass supplies a localized title and details
 * text, and all of them share a failure reason that is kept out of XML. The XmlInclude list tells
 * XmlSerializer which concrete types may appear where a Restriction is expected, so a license that
 * contains any of them can be written and read back.
 */
#region

using System;
using System.Xml.Serialization;
using Pelvazo.Licensing.LicenseRestrictions.CustomizationWizardForCrm;
using Pelvazo.Licensing.LicenseRestrictions.GarmeFen;
using Pelvazo.Licensing.LicenseRestrictions.PelvazoController;
using GalveDor.Core.Licensing.LicenseRestrictions;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  /// <summary>
  /// A new subclass must be added to this list, or XmlSerializer rejects it when serializing
  /// through the base type.
  /// </summary>
  [XmlInclude(typeof(RecipientPublicationRestriction))]
  [XmlInclude(typeof(UserRoleLevelRestriction))]
  [XmlInclude(typeof(DomainNameRestriction))]
  [XmlInclude(typeof(FeatureRestriction))]
  [XmlInclude(typeof(IssuingFailureRestriction))]
  [XmlInclude(typeof(MacAddressRestriction))]
  [XmlInclude(typeof(ProductRestriction))]
  [XmlInclude(typeof(ServerNameRestriction))]
  [XmlInclude(typeof(TimeRestriction))]
  [XmlInclude(typeof(ExpiryRestriction))]
  [XmlInclude(typeof(CatalogCountRestriction))]
  [XmlInclude(typeof(UserCountRestriction))]
  [XmlInclude(typeof(SolutionRestriction))]
  [XmlInclude(typeof(VisibleContentLicenseGroupRestriction))]
  [XmlInclude(typeof(ConcurrentUserRestriction))]
  [XmlInclude(typeof(ViewerCountRestriction))]
  [XmlInclude(typeof(PublisherRestriction))]
  [XmlInclude(typeof(EntityCountRestriction))]
  [XmlInclude(typeof(OrganizationNameRestriction))]
  [XmlInclude(typeof(ImportSourceRestriction))]
  [XmlInclude(typeof(CubeRestriction))]
  [XmlInclude(typeof(PermittedDataSource))]
  [XmlInclude(typeof(WarehouseSizeRestriction))]
  [XmlInclude(typeof(DataSourcesCountRestriction))]
  [XmlInclude(typeof(VersionRestriction))]
  [XmlInclude(typeof(MissingVersionRestriction))]
  [XmlInclude(typeof(DataSourceCompaniesLimitRestriction))]
  public abstract class Restriction
    : IRestriction
  {
    private String _failureReason = String.Empty;

    #region  Properties

    /// <summary>
    /// Starts as an empty string, is never serialized, and is virtual so that a subclass can
    /// redirect it.
    /// </summary>
    [XmlIgnore]
    public virtual String FailureReason { get { return _failureReason; } set { _failureReason = value; } }

    #endregion

    public abstract String Title { get; }
    public abstract String InternalDetails { get; }
  }
}
