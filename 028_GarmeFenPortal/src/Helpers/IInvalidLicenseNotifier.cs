namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Tells the administrators that the licence is not valid and how much of its grace period is
    /// left (the member InvalidLicenseNotifier implements).
    /// </summary>
    public interface IInvalidLicenseNotifier
    {
        void Send(int graceDaysRemaining, int totalGraceDays, string licenseFailureDetails);
    }
}
