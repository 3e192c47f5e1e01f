/*
 * Restriction capping an entity count. The setter rejects negative values with ArgumentException,
 * so zero is the smallest accepted limit and is also the default.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.PelvazoController
{
    using GalveDor.Core;

    public class EntityCountRestriction : Restriction
	{
		private int _maximumEntityCount;

		public int MaximumEntityCount
		{
			get { return this._maximumEntityCount; }
			set
			{
			    if(value < 0)
			    {
			        throw new System.ArgumentException("Value must be non-negative.");
			    }
                this._maximumEntityCount = value;
			}
		}

		public override string Title
        {
			get { return PelvazoLicensing.Title_EntityCount; }
        }

        public override string InternalDetails
        {
            get { return string.Format(PelvazoLicensing.Details_EntityCount, this.MaximumEntityCount); }
        }
	}
}
