/*
 * Creates a process script resource with the caller's id. It is placed in the model's scripts
 * folder and named uniquely among the model's existing process scripts, with the localized
 * database-script text as the base. The same name goes into both the script's state and its
 * localized resource name, and then the resource is saved.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using System;
using System.Linq;

namespace ObmeDor.UI.Helper {
    public class ProcessScriptCreator
        : IProcessScriptCreator
    {
        private IProcessScriptsFolderCreator _modelScriptsFolderCreator;
        private IUniqueResourceNameGenerator _uniqueNameGenerator;
        private IResourceRepository _resourceRepository;
        private IOrganizationScopedProfile _userProfile;
        private IReadOnlyModel _model;

        public ProcessScriptCreator(
                IProcessScriptsFolderCreator modelScriptsFolderCreator,
                IUniqueResourceNameGenerator uniqueNameGenerator,
                IResourceRepository resourceRepository,
                IOrganizationScopedProfile userProfile,
                IReadOnlyModel model)
        {
            _modelScriptsFolderCreator = modelScriptsFolderCreator;
            _uniqueNameGenerator = uniqueNameGenerator;
            _resourceRepository = resourceRepository;
            _userProfile = userProfile;
            _model = model;
        }

        public void Create(Guid processScriptResourceId)
        {
            // The folder is fetched before the resource is built because it becomes the new
            // script's parent.
            var scriptsFolder = _modelScriptsFolderCreator.CreateFolder();
            // This is a deferred query, so the model's script names are read when the generator
            // enumerates them, not at this line.
            var scriptNames = _model.ProcessScripts.Select(s => s.Name);
            // The default resource is created for the user's profile and cast straight to the
            // concrete script type so that its Data can be set.
            var mscript = (ProcessScriptResource)Resource.CreateDefault(
                    typeof(ProcessScriptResource), _userProfile);
            mscript.Id = processScriptResourceId;
            mscript.Parent = scriptsFolder;

            // The resource, the base text and the existing names all go to the generator. Its
            // result is used twice below so that the state name and the display name stay the
            // same.
            var dbScriptName = _uniqueNameGenerator.GenerateUniqueName(
                     mscript,
                     ProcessScriptText.DatabaseScript,
                     scriptNames);
            mscript.Data = new MutableProcessScriptState()
            {
                Name = dbScriptName
            };
            mscript.Name = new LocalizableString(dbScriptName);
            // Saved only after Id, Parent, Data and Name have all been set.
            _resourceRepository.SaveOrCreate(mscript);
        }
    }
}
