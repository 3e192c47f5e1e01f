/*
 * Flattens a SolutionTestConfiguration into folder paths, resource ids and a date for the client,
 * copying every value once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers {
    [UsedInTypeScript]
    public class SolutionTestConfigurationViewModel {
        public SolutionTestConfigurationViewModel(SolutionTestConfiguration configuration) {
            // DevFolder and ClientFolders are dereferenced without checks, so both must be
            // non-null.
            DevFolderPath = configuration.DevFolder.Properties.FolderPathWithName;
            // Prefixes the dev folder name; for example, a folder named Sales gives Testing:Sales.
            ExpectedTestFolderName = "Testing:" + configuration.DevFolder.Properties.Name.Value;
            // Stays null when no testing folder is set.
            TestFolderPath = configuration.TestingFolder?.FolderPathWithName;
            ClientFolders = configuration.ClientFolders.Select(f => new SolutionTestClientFolderViewModel {
                FolderPath = f.Properties.FolderPathWithName,
                ResourceId = f.Id
            }).ToList();
            DateOverride = configuration.DateOverride;
        }
        public string DevFolderPath { get; }
        public string ExpectedTestFolderName { get; }
        public string? TestFolderPath { get; }
        public List<SolutionTestClientFolderViewModel> ClientFolders { get; }
        public DateTime DateOverride { get; }
    }


    [UsedInTypeScript]
    public class SolutionTestClientFolderViewModel {
        public Guid ResourceId { get; set; }
        public string FolderPath { get; set; }
    }
}
