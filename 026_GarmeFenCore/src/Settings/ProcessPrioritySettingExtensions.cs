/*
 * Maps a ProcessPrioritySetting value to a System.Diagnostics ProcessPriorityClass through the
 * ConvertByText extension.
 */
using System.Diagnostics;
using Pelvazo.Collections;

namespace GarmeFen.Core.Settings
{
    public static class ProcessPrioritySettingExtensions
    {
        public static ProcessPriorityClass AsPriorityClass(this ProcessPrioritySetting setting)
        {
            return setting.ConvertByText<ProcessPrioritySetting, ProcessPriorityClass>();
        }
    }
}
