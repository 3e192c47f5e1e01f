/*
 * Turns an exception into a message tree node. PowerBICredentialException becomes HTML text built
 * from the friendly error template, any other exception shows its own Message, and an
 * AggregateException gets one child node per inner exception, nested to any depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Exceptions;
using Pelvazo.Helpers;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Exceptions;
using Pelvazo.Text;

namespace ObmeDor.UICore.JobViewModels
{
    public class JobExceptionViewModel : IJobMessageViewModelTreeNode
    {
        private readonly Exception _exception;
        private readonly string _baseId;

        public JobExceptionViewModel(Exception exception, string baseId)
        {
            _exception = exception;
            _baseId = baseId;
        }

        /// <summary>
        /// Ids nest: base "" gives "Exception", its children get base ids "Exception0",
        /// "Exception1", so their ids are "Exception0Exception", "Exception1Exception".
        /// </summary>
        public string Id => _baseId + "Exception";

        /// <summary>
        /// Must agree with Message: only the credential exception yields HTML, which is why its
        /// dataset and workspace names are escaped before insertion.
        /// </summary>
        public JobMessageTypeViewModel MessageType =>
            _exception is PowerBICredentialException
            ? JobMessageTypeViewModel.ErrorWithHtml
            : JobMessageTypeViewModel.Error;

        public string Message
        {
            get
            {
                if (_exception is PowerBICredentialException powerBiException)
                {
                    return CoreJobCodeText.PowerBICredentialExceptionFriendlyError.FormatWith(
                        powerBiException.DatasetName.EscapeForHtml(), // {0}
                        powerBiException.WorkspaceName.EscapeForHtml(), // {1}
                        powerBiException.DatasetUrl, // {2}
                        HelpUrlGenerator.ForError(powerBiException)); // {3}
                }

                return _exception.Message;
            }
        }

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Built lazily, so every enumeration creates fresh child view models; an exception that is
        /// not an AggregateException has no children.
        /// </summary>
        public IEnumerable<IJobMessageViewModelTreeNode> ChildMessages =>
            _exception is AggregateException aggregateException
            ? aggregateException.InnerExceptions.Select(
                (e, i) => new JobExceptionViewModel(e, Id + i.ToString()))
            : Array.Empty<JobExceptionViewModel>();
    }
}
