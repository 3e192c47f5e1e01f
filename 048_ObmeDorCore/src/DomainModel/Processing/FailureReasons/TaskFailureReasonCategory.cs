/*
 * Lists failure categories, linked through LocalizableEnum to TaskFailureReasonCategoryText; Model
 * is 0 and therefore the default, not Unknown.
 */
using System;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    [LocalizableEnum(typeof(TaskFailureReasonCategoryText))]
    public enum TaskFailureReasonCategory
    {
        Model,
        Environment,
        Data,
        Source,
        Unknown,
        Gateway,
        License
    }
}
