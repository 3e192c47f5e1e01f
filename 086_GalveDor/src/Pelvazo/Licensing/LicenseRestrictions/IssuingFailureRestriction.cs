/*
 * Restriction recording why issuing a license failed; its failure reason comes from
 * IssuingFailureReason alone.
 */
#region

using System;
using System.Xml.Serialization;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class IssuingFailureRestriction
    : Restriction
  {

    #region Properties

    /// <summary>
    /// The setter discards every assignment and the getter mirrors IssuingFailureReason, so only
    /// that property changes the reported reason; this override is also kept out of XML.
    /// </summary>
    [XmlIgnore]
    public override string FailureReason
    {
      get { return IssuingFailureReason; }
      set { }
    }

    public string IssuingFailureReason { get; set; }

    #endregion

    #region Overrides

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_IssuingFailureRestriction; }
    }

    public override String InternalDetails
    {
      get
      {
        return String.Format(GalveDor.Core.PelvazoLicensing.Details_IssuingFailureRestriction,
                             IssuingFailureReason);
      }
    }

    #endregion
  }
}
