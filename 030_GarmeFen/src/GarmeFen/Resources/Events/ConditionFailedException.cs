/*
 * Exception for a failed event condition. When the failing condition is usable, its name is stored
 * in Exception.Data so handlers can read it.
 */
using System;
using System.Runtime.Serialization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Events;

[Serializable]
public class ConditionFailedException : Exception
{
    private ResourceReference<PelvazoEvent> _condition;

    public ConditionFailedException()
    {
    }

    public ConditionFailedException(string message) : base(message)
    {
    }

    public ConditionFailedException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected ConditionFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Takes its message from the inner exception, so innerException must not be null.
    /// </summary>
    public ConditionFailedException(ResourceReference<PelvazoEvent> condition, Exception innerException) : base(innerException.Message, innerException)
    {
        Condition = condition;
    }

    public ResourceReference<PelvazoEvent> Condition
    {
        get { return _condition; }
        set
        {
            _condition = value;
            // An unusable reference is stored but adds no Data entry. A null value would throw
            // here.
            if (value.IsUsable)
            {
                Data[EventsText.FailedCondition] = value.ResourceForRead.Name.Value;
            }
        }
    }
}
