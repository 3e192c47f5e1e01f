/*
 * Signals that a workbook lacks the expected web extension, with a fixed message.
 */
using System;

namespace GarmeFen.Portal.Helpers
{
    public class WorkbookMissingPelvazoLiveException : Exception {
        public WorkbookMissingPelvazoLiveException() : base("Failed to find Pelvazo Live extension in workbook") {
        }
    }
}
