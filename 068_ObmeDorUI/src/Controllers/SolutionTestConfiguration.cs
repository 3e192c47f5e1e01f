/*
 * Holds the inputs that SolutionTestConfigurationViewModel reads: the dev folder, client folders,
 * an optional testing folder and model, and a date override.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers {
    public class SolutionTestConfiguration {
        public List<Folder> ClientFolders;
        public DateTime DateOverride;
        public Folder DevFolder;
        public ResourceProperties? TestingFolder;
        public ModelResource? DevModel;
    }
}
