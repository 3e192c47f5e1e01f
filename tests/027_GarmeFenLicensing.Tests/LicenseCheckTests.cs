/*
 * Drives the licence loader, the serializer and the switching validator with absent, malformed and
 * expired licences, of both the legacy and the newer kind. Validator builds a fresh switching
 * validator on each call. Its legacy validator renders only expiry restrictions, and its new
 * validator checks users, partners and server name; both share one grace checker with no stored
 * reports and the system clock. Each test loads or round-trips a licence, asks the validator, then
 * reads FailureReason or the failed restrictions that validation left behind.
 */
using System;
using System.IO;
using System.Text;
using Autofac.Features.Indexed;
using GalveDor.Core.Licensing;
using GalveDor.Core.Licensing.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Licensing.Restrictions;
using NodaTime;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Time;
using Xunit;

// The portal reads the installed licence bytes with LicenseFileLoader, wraps what it gets (or the
// null licence when none is installed) and asks the switching validator.
public class LicenseCheckTests
{
    /// <summary>
    /// An installation with nothing counted, so user and data source limits never cause a refusal
    /// and only the licence itself decides.
    /// </summary>
    private readonly IAccessPoint _accessPoint = new EmptyAccessPoint();

    private static SwitchingLicenseValidator Validator()
    {
        // One grace checker is handed to both validators, so legacy and new licences are judged
        // for grace by the same object.
        var graceChecker = new LicenseGracePeriodChecker(new NoReports(), new Clock());
        return new SwitchingLicenseValidator(
            new LegacyLicenseValidator(graceChecker, new SwitchingRestrictionRenderer(new Renderers())),
            new LicenseValidator(graceChecker, new UsersCountValidator(), new PartnerCountValidator(), new ServerNameValidator(new Pelvazo.SystemInfo.SystemInformation())));
    }

    [Fact]
    public void AbsentLicenseIsRefused()
    {
        // A null byte array loads as no licence instead of throwing.
        Assert.Null(new LicenseFileLoader(new LicenseSerializer()).LoadLicense(null));

        var legacy = LegacyLicenseWrapper.NullLicense;
        // The legacy overload takes an extra flag, passed as true here. Either way the legacy null
        // licence is neither licensed nor in grace.
        Assert.False(Validator().IsLicensed(legacy, true, _accessPoint));
        Assert.False(Validator().InGracePeriod(legacy));
        Assert.Equal("Does not contain any license terms, contact sales", legacy.FailureReason);

        Assert.False(Validator().IsLicensed(LicenseWrapper.NullLicense, _accessPoint));
        Assert.False(Validator().InGracePeriod(LicenseWrapper.NullLicense));
        // The new null licence takes its reason from the LicensingText resource instead of a fixed
        // string.
        Assert.Equal(LicensingText.Failure_NoLicenseTermsDefined, LicenseWrapper.NullLicense.FailureReason);
    }

    [Fact]
    public void MalformedLicenseIsRefused()
    {
        // Plain text fails the loader's file-format check, with the message asserted below, before
        // any licence parsing.
        var notAWad = Assert.Throws<InvalidDataException>(() => new LicenseFileLoader(new LicenseSerializer()).LoadLicense(Encoding.UTF8.GetBytes("This is not a licence file, only some plain text.")));
        Assert.Equal("Not a recognized file format.", notAWad.Message);

        // Input that the serializer does not recognise as a licence fails in the serializer
        // itself, with its own exception type.
        var notALicense = Assert.Throws<LicenseSerializationException>(() => new LicenseSerializer().Deserialize(Encoding.UTF8.GetBytes("<Licence>")));
        Assert.Equal("Unsupported license format", notALicense.Message);
    }

    [Fact]
    public void ExpiredLegacyLicenseIsRefused()
    {
        var serializer = new LicenseSerializer();
        // An expiry date of yesterday is enough to expire it. The licence is serialized and read
        // back, so the validator sees what a loaded file would give.
        var expired = new PelvazoLicense { Restrictions = { new ExpiryRestriction { ExpiryDate = DateTime.Today.AddDays(-1) } } };
        var license = (IPelvazoLicense)serializer.Deserialize(Encoding.UTF8.GetBytes(serializer.Serialize(expired)));
        var wrapper = new LegacyLicenseWrapper(license);

        // Validation puts a generic reason on the wrapper and records the failed expiry
        // restriction on the licence, where the specific reason is found.
        Assert.False(Validator().IsLicensed(wrapper, false, _accessPoint));
        Assert.Equal("The compiled item has conditions that could not be validated.", wrapper.FailureReason);
        var failed = Assert.Single(license.FailedRestrictions);
        Assert.Equal("Expiry Restriction", failed.Title);
        Assert.Equal("The compiled item will expire. You must activate the license, contact sales", failed.FailureReason);
    }

    [Fact]
    public void ExpiredLicenseIsRefused()
    {
        var serializer = new LicenseSerializer();
        var today = LocalDate.FromDateTime(DateTime.Today);
        // The term started a year ago and ended yesterday, so only the end date makes the licence
        // invalid.
        var expired = new License { LicenseKey = Guid.NewGuid(), ContractTermStartDate = today.PlusYears(-1), ContractTermEndDate = today.PlusDays(-1) };
        var wrapper = new LicenseWrapper((ILicense)serializer.Deserialize(Encoding.UTF8.GetBytes(serializer.Serialize(expired))));

        Assert.False(Validator().IsLicensed(wrapper, _accessPoint));
        Assert.Equal("The compiled item has conditions that could not be validated.", wrapper.FailureReason);
    }

    private class Renderers : IIndex<Type, IRestrictionRenderer>
    {
        /// <summary>
        /// Only expiry restrictions have a renderer. Asking the indexer for any other type throws
        /// ArgumentException.
        /// </summary>
        public IRestrictionRenderer this[Type key] => TryGetValue(key, out var value) ? value : throw new ArgumentException();

        public bool TryGetValue(Type key, out IRestrictionRenderer value)
        {
            value = key == typeof(ExpiryRestriction) ? new ExpiryRestrictionRenderer() : null;
            return value != null;
        }
    }

    private class NoReports : ILicenseReportRepository
    {
        public void Add(LicenseReportRecord reportRecord) { }
        /// <summary>
        /// Returns no stored reports for any day range.
        /// </summary>
        public System.Collections.Generic.IEnumerable<LicenseReportRecord> LicenseReports(int dayRange) => new LicenseReportRecord[0];
        public int DeleteOlderThan(int reportAgeDays, int batchSize) => 0;
    }

    // An installation with no users and no data sources.
    private class EmptyAccessPoint : IAccessPoint
    {
        public int DesignerCount(string[] excludedEmails) => 0;
        public bool DesignerCountExceeds(int designerCount, string[] excludedEmails) => false;
        public int ConsumerCount(string[] excludedEmails) => 0;
        public bool ConsumerCountExceeds(int consumerCount, string[] excludedEmails) => false;
        public int PartnerCount(string[] excludedEmails) => 0;
        public bool PartnerCountExceeds(int partnerCount, string[] excludedEmails) => false;
        public UsersCount GetUsersCount(string[] excludedEmails) => new UsersCount(0, 0);
        public bool DoesUsersCountExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper) => false;
        public bool DesignersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper) => false;
        public bool ConsumersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper) => false;
        public int GetDataSourceCount() => 0;
        public bool DataSourceQuotaExceeded(int limit) => false;
        public bool DataSourceQuotaReached(int limit) => false;
        public bool LicenseHasNoExpiryDateButNotUpdatedForTooLong(ILicenseWrapper licenseWrapper) => false;
        public int UserCount(string[] excludedEmails) => 0;
        public bool UserCountExceeds(int userCount, string[] excludedEmails) => false;
        /// <summary>
        /// Every email counts, so exclusion lists change nothing.
        /// </summary>
        public bool ShouldCountUserEmail(string email, string[] excludedEmails) => true;
        public int ViewerCount => 0;
    }
}
