-- 0003: the unlicensed-use count of each data source package (068 DataSourceLicenseUsagePersistence,
-- written daily by DataSourceLicenseUsageRefresher; the trial days left are worked out from it).
IF OBJECT_ID(N'[dbo].[DataSourceLicenseUsage]') IS NULL
CREATE TABLE [dbo].[DataSourceLicenseUsage] (
    [PackageId] NVarChar(400) NOT NULL,
    [UnlicensedDays] Int NOT NULL,
    [LastChecked] DateTime NOT NULL,
    [LastUnlicensedDate] DateTime NULL,
    CONSTRAINT [PK_DataSourceLicenseUsage] PRIMARY KEY ([PackageId])
);
