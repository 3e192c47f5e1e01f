/*
 * Timestamp kind a delete-tracking entry uses: ProcessedAt or LastIncremental.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto;

public enum TimestampTrackingType
{
    ProcessedAt,
    LastIncremental
}
