IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[TimeZoneToTimeZone]') AND type = 'FN')
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'ALTER FUNCTION [Staging].[TimeZoneToTimeZone](@dt [datetime], @sourceTimeZoneId nvarchar(200), @destinationTimeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN  IIF(@dt <= CONVERT(DATETIME, -53690), @dt, @dt AT TIME ZONE @sourceTimeZoneId AT TIME ZONE @destinationTimeZoneId)
        END';
    EXEC sp_executesql @sql;
END
