namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// A message in the job tree, with the messages nested below it.
/// </summary>
public interface IJobMessageViewModelTreeNode : IJobMessageViewModel, IJobMessageChildrenViewModel
{
}
