namespace GarmeFen.Core.Security
{
	public interface ISolutionLicensing
	{
		SolutionPublisherInfo ActiveLicensePublisher { get; }
		/// <summary>
		/// Whether the active license allows publishing solutions.
		/// </summary>
		bool CanPublishSolutions();

		/// <summary>
		/// Can the current license modify the content (Delete or Modify)?
		/// </summary>
		bool CanBeModifiedByActiveLicense(string contentPackName);

		bool CanView(string solutionName, bool requiresLicense);
		string GetSolutionName(string solutionName);
	}
}
