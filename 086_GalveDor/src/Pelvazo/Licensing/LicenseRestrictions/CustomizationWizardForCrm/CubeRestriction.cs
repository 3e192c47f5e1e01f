/*
 * Describes a cube user restriction by building its details text from the attached
 * CubeLicenseInfo.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.CustomizationWizardForCrm
{
    using System.Collections.Generic;

    using GalveDor.Core;

    public class CubeRestriction : Restriction
    {
        public override string Title
        {
            get { return PelvazoLicensing.Title_CubeUserRestriction; }
        }

        public override string InternalDetails
        {
            get
            {
                var details = new List<string>();

                // The user-limit and sessions-per-user parts appear only when DistinctUsers is
                // positive, so zero or a negative value shows no user limit. The GarmeFenOnly part
                // is added independently of this check.
                if (this.Info.DistinctUsers > 0)
                {
                    details.Add(string.Format(PelvazoLicensing.Details_CubeUserRestriction_DistinctUsers, this.Info.DistinctUsers));
                    details.Add(string.Format(PelvazoLicensing.Details_CubeUserRestriction_ActiveSessionsPerUser, this.Info.ConcurrentSessionsPerUser));
                }

                if (this.Info.GarmeFenOnly)
                {
                    details.Add(PelvazoLicensing.Details_CubeUserRestriction_GarmeFenOnly);
                }

                // Parts are joined with comma-space, so when no part applies the details are an
                // empty string.
                return string.Join(", ", details);
            }
        }

        private CubeLicenseInfo _info;
        public CubeLicenseInfo Info
        {
            get
            {
                // Never returns null. When unset, it returns a fresh default instance (0 users, 5
                // sessions, flag off) that is not stored, so changes made to it are lost.
                return this._info ?? new CubeLicenseInfo();
            }
            set
            {
                this._info = value;
            }
        }
    }
}
