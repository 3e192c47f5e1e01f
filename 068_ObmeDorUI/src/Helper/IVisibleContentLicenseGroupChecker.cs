/*
 * Declares a yes/no check of whether a license group is visible.
 */
namespace ObmeDor.UI.Helper;

public interface IVisibleContentLicenseGroupChecker{
    bool IsVisible(string licenseGroup);
}
