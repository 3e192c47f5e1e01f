/*
 * Maps an IProcessModelResourceJob to a value by calling the delegate for its concrete type. A
 * null job fails both type tests. So does any other implementation. In either case it reaches the
 * ArgumentOutOfRangeException.
 */
namespace ObmeDor.UI.Processing
{
    using System;

    public static class ProcessModelJobExtensions
    {
        public static T Match<T>(this IProcessModelResourceJob processModelJob, Func<ProcessModelResourceJob, T> process, Func<ProcessAndPublishModelResourceJob,T> processAndPublish)
        {
            if (processModelJob is ProcessModelResourceJob processModel)
            {
                return process(processModel);
            }

            if (processModelJob is ProcessAndPublishModelResourceJob processAndPublishModel)
            {
                return processAndPublish(processAndPublishModel);
            }

            throw new ArgumentOutOfRangeException(nameof(processModelJob));
        }
    }
}
