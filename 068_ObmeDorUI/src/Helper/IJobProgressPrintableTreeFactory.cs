/*
 * Declares building a printable tree from full job progress and an attempt number.
 */
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

public interface IJobProgressPrintableTreeFactory {
    Models.PrintableTree CreatePrintableTree(FullJobProgressViewModel progressViewModel, int attempt);
}
