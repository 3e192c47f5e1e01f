IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[Staging].[UtcToTimeZone]') AND type = 'FN')
BEGIN
    DECLARE @sql NVARCHAR(MAX);
    SET @sql = N'ALTER FUNCTION [Staging].[UtcToTimeZone](@dt [datetime], @timeZoneId nvarchar(200))
    RETURNS [datetime] WITH EXECUTE AS CALLER, SCHEMABINDING
        AS 
        BEGIN
        RETURN IIF(@dt <= CONVERT(DATETIME, -53690), @dt, @dt AT TIME ZONE ''UTC'' AT TIME ZONE @timeZoneId)
        END';
    EXEC sp_executesql @sql;
END
