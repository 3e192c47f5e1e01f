/*
 * Groups published data sources, published workbooks and per-repository last-processed timestamps
 * into one serializable object, with each list starting empty rather than null.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel;

public class STableauPublishedMappings
{
    public IList<STableauPublishedDataSource> DataSources { get; set; } = new List<STableauPublishedDataSource>();
    public IList<STableauPublishedWorkbook> Workbooks { get; set; } = new List<STableauPublishedWorkbook>();
    public IList<STableauLastProcessedTimestamp> LastProcessedTimestamps { get; set; } = new List<STableauLastProcessedTimestamp>();
}

public class STableauPublishedDataSource
{
    /// <summary>
    /// Maps a data source's old repository id to its new one, kept alongside its name and Guid.
    /// </summary>
    public string OldRepositoryId { get; set; }
    public string NewRepositoryId { get; set; }
    public string Name { get; set; }
    public Guid Id { get; set; }
}

public class STableauPublishedWorkbook
{
    /// <summary>
    /// Maps a workbook's old repository id to its new one in the same way as a data source.
    /// </summary>
    public string OldRepositoryId { get; set; }
    public string NewRepositoryId { get; set; }
    public string Name { get; set; }
    public Guid Id { get; set; }
}

public class STableauLastProcessedTimestamp
{
    /// <summary>
    /// The timestamp is keyed by repository id, and nothing here keeps those ids unique.
    /// </summary>
    public string RepositoryId { get; set; }
    public DateTime Timestamp { get; set; }
} 
