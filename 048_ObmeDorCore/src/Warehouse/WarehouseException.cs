/*
 * Warehouse-level exception that can turn itself into a task failure context for a pipeline.
 * GetContext chooses a context by the type of the inner exception: SQL client errors keep their
 * error number and message, and data validation errors keep their message. Anything else gets a
 * general context. Every context carries the pipeline's default-culture display name.
 */
using System;
using System.Data.SqlClient;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;

namespace ObmeDor.Core.Warehouse
{
    public class WarehouseException : Exception, IExceptionToFailureContext
    {
        public WarehouseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Uses the inner exception's message as this exception's message; a null argument fails
        /// when Message is read.
        /// </summary>
        public WarehouseException(Exception exception) : this(exception.Message, exception)
        {
        }

        public WarehouseException(string message, Exception exception) : base(message, exception)
        {
        }

        public virtual ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            var innerException = InnerException;

            switch (innerException)
            {
                case SqlException sqlException:
                    return new SqlClientFailureContext(pipeline.Name.Display.DefaultCultureValue, sqlException.Number, sqlException.Message);

                case DataValidationException dataValidationException:
                    return new DataValidationFailureContext(pipeline.Name.Display.DefaultCultureValue,
                                                            dataValidationException.Message);

                // Only when TryCreateFromException succeeds is an InsertedNullDataException thrown
                // instead of a context being returned; otherwise the case falls through to the
                // default branch.
                case InvalidOperationException invalidOperationException
                    when InsertedNullDataException.TryCreateFromException(invalidOperationException,
                                                                          out InsertedNullDataException insertedNullDataException):
                    throw insertedNullDataException;

                default:
                    return new GeneralWarehouseFailureContext(pipeline.Name.Display.DefaultCultureValue);
            }
        }
    }
}
