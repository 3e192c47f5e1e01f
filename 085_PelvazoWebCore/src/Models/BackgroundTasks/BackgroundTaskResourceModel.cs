/*
 * Data for one action resource in the background-task list: id, icon, name, folder, trigger
 * captions and whether it is disabled.
 */
using Pelvazo.Attributes;
using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    [UsedInTypeScript]
    public class BackgroundTaskResourceModel
    {
        public Guid Id { get; set; }
        public ContentPath IconContentPath { get; set; }
        public string ResourceName { get; set; }
        public string FolderPath { get; set; }
        public IEnumerable<string> Triggers { get; set; }
        public bool IsDisabled { get; set; }
    }
}
