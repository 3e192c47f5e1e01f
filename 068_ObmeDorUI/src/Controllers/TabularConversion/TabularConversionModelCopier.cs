/*
 * Makes a tabular copy of a model. It first creates a new folder next to the model, named after
 * the model with " Tabular" appended. Then it pastes a copy of the model into that folder through
 * the clipboard service, acting as the current user. If the paste succeeds, it returns the id of
 * the folder's only child. If the model can't be read, the folder gets no parent and the name
 * becomes " Tabular".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using Resource=GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI.Controllers.TabularConversion
{
    public class TabularConversionModelCopier : ITabularConversionModelCopier
    {
        private readonly IFolderCreator _folderCreator;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IClipboardService _clipboardService;
        private readonly IUserProvider _userProvider;

        public TabularConversionModelCopier(IModel model, IFolderCreator folderCreator, IInsecureResourceService insecureResourceService, IClipboardService clipboardService, IUserProvider userProvider)
        {
            _folderCreator = folderCreator;
            _insecureResourceService = insecureResourceService;
            _clipboardService = clipboardService;
            _userProvider = userProvider;
        }

        public Guid? CreateModelCopy(Guid modelId)
        {
            Resource resource = _insecureResourceService.GetResourceForRead(modelId);
            Resource resourceParent = resource?.Parent;
            Folder modelCopyFolder = _folderCreator.Create(GetTabularModelCopyName(resource), resourceParent);
            var resourcesToCopy = new List<Guid>() { modelId };
            PasteResult clipboardPasteResult = _clipboardService.Paste(modelCopyFolder, resourcesToCopy, PasteOperation.Copy, _userProvider.User, null); // the new folder holds nothing: a name clash would fail the paste
            // Any paste status other than Successful makes the method return null. The new folder
            // has already been created by this point.
            if(clipboardPasteResult.Status != InsertionResult.Successful)
            {
                return null;
            }

            // SingleOrDefault returns null for an empty folder and throws if the folder holds more
            // than one child.
            return modelCopyFolder.GetChildResources().SingleOrDefault()?.Id;
        }

        private static string GetTabularModelCopyName(Resource resource)
        {
            return $"{resource?.Name.Value} Tabular";
        }
    }
}
