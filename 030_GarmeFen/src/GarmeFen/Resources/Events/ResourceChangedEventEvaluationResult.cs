/*
 * Result of a resource-changed check, with the failure reason, the last firing time and the
 * modification times of watched resources.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Resources.Events;

internal class ResourceChangedEventEvaluationResult : ConditionResult
{
    public ResourceChangedEventEvaluationFailReason FailReason { get; set; }
    public DateTime? LastFiredTime { get; set; }

    public List<ResourceModifiedTimeInfo> ResourceModifiedTimeInfos { get; set; }
}

/// <summary>
/// Pairs a resource path with its modification time; both are set only through the constructor.
/// </summary>
public class ResourceModifiedTimeInfo
{
    public ResourceModifiedTimeInfo(string resourceNameConflictFolderPath, DateTime modifiedTime)
    {
        ResourceNameConflictFolderPath = resourceNameConflictFolderPath;
        ModifiedTime = modifiedTime;
    }

    public string ResourceNameConflictFolderPath { get; private set; }

    public DateTime ModifiedTime { get; private set; }
}
