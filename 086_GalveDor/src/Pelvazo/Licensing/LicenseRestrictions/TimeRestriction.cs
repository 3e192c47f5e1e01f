/*
 * Time-limited license restriction. The stored start and expiry dates only fix the length of the
 * period; the dates it reports are re-anchored to InstallDate.
 */
#region Using Declarations

using System;

#endregion

namespace Pelvazo.Licensing.LicenseRestrictions
{
  
  public class TimeRestriction
    : Restriction, ITimeRestriction
  {
    private DateTime _startDate;
    private DateTime _expiryDate;

    #region Overrides

    public DateTime StartDate
    {
      // Returns InstallDate, not the stored start date; the stored value only feeds the length of
      // the period.
      get { return InstallDate; }
      set { _startDate = value; }
    }

    public DateTime ExpiryDate
    {
      get
      {
        // A stored period of 30 days gives an ExpiryDate 30 days after InstallDate. The period is
        // capped one day short of the days left before DateTime.MaxValue, so AddDays cannot go
        // past the largest date.
        Int32 periodInDays = _expiryDate.Subtract(_startDate).Days;
        Int32 maxPeriodInDays = DateTime.MaxValue.Subtract(InstallDate).Days - 1;

        return periodInDays >= maxPeriodInDays
                 ? InstallDate.AddDays(maxPeriodInDays)
                 : InstallDate.AddDays(periodInDays);
      }
      set { _expiryDate = value; }
    }

    #endregion

    /// <summary>
    /// Defaults to DateTime.MinValue, so until it is set, the reported dates count from there.
    /// </summary>
    public DateTime InstallDate { get; set; } = DateTime.MinValue;

    public override String Title
    {
      get { return GalveDor.Core.PelvazoLicensing.Title_TimeRestriction; }
    }
    public override String InternalDetails
    {
      get
      {
        return string.Format(GalveDor.Core.PelvazoLicensing.Details_TimeRestrictionExpiry,
                             StartDate.ToShortDateString(),
                             ExpiryDate.ToShortDateString(),
                             ExpiryDate.Subtract(StartDate).Days,
                             Math.Max(0, ExpiryDate.Subtract(DateTime.Now).Days));
      }
    }

    #region  Constructors

    public TimeRestriction()
    {
    }

    public TimeRestriction(DateTime start, DateTime expiry)
    {
      StartDate = start;
      ExpiryDate = expiry;
    }

    #endregion
  }
}
