using Autofac.AttributeExtensions;
using Serilog;
using System;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

/// <summary>
///     Represents a failure factory for creating an insufficient disk space failure reason.
/// </summary>
[SingleInstance<IModellerTaskFailureReasonFactory<InsufficientDiskSpaceFailureContext>>]
public class InsufficientDiskSpaceFailureReasonFactory :
    IModellerTaskFailureReasonFactory<InsufficientDiskSpaceFailureContext>
{
    /// <inheritdoc/>
    public IModellerTaskFailureReason Create(InsufficientDiskSpaceFailureContext context)
    {
        // The context is ignored because the disk space reason carries no data; the message,
        // category and help code are fixed.
        return new InsufficientDiskSpaceFailureReason();
    }
}

/// <summary>
///     Represents a failure reason for insufficient disk space on the stagezap gateway during model processing.
/// </summary>
public class InsufficientDiskSpaceFailureReason : 
    IModellerTaskFailureReason
{
    /// <summary>
    ///     Gets the failure category for insufficient disk space during processing.
    /// </summary>
    public TaskFailureReasonCategory CategoryCode => TaskFailureReasonCategory.Environment;

    /// <summary>
    ///     Gets the help code for insufficient disk space failure reason.
    /// </summary>
    public string HelpCode => "ModelProcessInsufficientDiskSpace";

    /// <summary>
    ///     Gets a localized error message for insufficient disk space.
    /// </summary>
    /// <param name="cultures">The Cultures to use.</param>
    /// <returns></returns>
    public string GetMessage(CultureSet cultures)
    {
        // The resource string is returned as it is with no formatting, so the text must contain no
        // placeholders.
        return FailureReasonText.ResourceManager.GetString("InsufficientDiskSpace_Message", cultures.Content);
    }
}
