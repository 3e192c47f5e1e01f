/*
 * Turns a sequence of resources into attachment files of one format. For each resource it asks the
 * dispatcher for a generator, using the current user, then creates the file from that resource. A
 * failure for one resource is logged as a warning and dropped, so the other resources still
 * produce attachments. Only a cell-limit overflow aborts the whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Portal.Helpers.ExportCellLimits;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.PublicationRules
{
    [InstancePerDependency(As = [typeof(IPublicationAttachmentGenerator)])]
    public class PublicationAttachmentGenerator : IPublicationAttachmentGenerator
    {
        private readonly IResourceAttachmentDispatcher _attachmentDispatcher;
        private readonly ILogger _logger;
        private readonly IUserProvider _userProvider;

        public PublicationAttachmentGenerator(IResourceAttachmentDispatcher attachmentDispatcher, ILogger logger, IUserProvider userProvider)
        {
            _attachmentDispatcher = attachmentDispatcher;
            _logger = logger;
            _userProvider = userProvider;
        }

        public IEnumerable<IFile> GenerateAttachments(IEnumerable<Resource> resources, FileFormat format)
        {
            // The sequence is lazy, so generation, logging and any cell-limit exception happen
            // only when the caller enumerates it, and again on each enumeration. Null results from
            // failed resources are filtered out.
            return resources
                .Select(resource => TryGenerateAttachment(resource, format))
                .NotNull();
        }

        private IFile TryGenerateAttachment(Resource resource, FileFormat fileFormat)
        {
            try
            {
                return GenerateUserAttachment(resource, fileFormat);
            }
            catch (ExportCellLimitExceededException)
            {
                // Rethrown so that exceeding export cell limits stops the whole batch rather than
                // being swallowed by the general catch below.
                throw;
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, "Failed to generate {FileFormat} attachment for {ResourceName}", fileFormat, resource.Name.Value);
                return null;
            }
        }

        private IFile GenerateUserAttachment(Resource persistedResource, FileFormat attachmentFormat)
        {
            return _attachmentDispatcher.GetGenerator(persistedResource, attachmentFormat, _userProvider.User)
                .Create(persistedResource);
        }
    }
}
