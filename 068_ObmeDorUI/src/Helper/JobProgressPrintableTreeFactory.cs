/*
 * Turns a flat progress snapshot of jobs and messages into a nested PrintableTree. Both lists are
 * grouped by parent id once, and the recursion starts from the entries whose parent is null. A
 * single root DetailNode holds an "Attempt" line, then the top-level messages, then the top-level
 * jobs. Each job node lists its own messages before its child jobs, and each message node nests
 * its child messages. The same two lookups are passed down to every recursive call.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.UI.Models;

namespace ObmeDor.UI.Helper
{
    public interface IJobProgressPrintableTreeFactory
    {
        PrintableTree CreatePrintableTree(FullJobProgressViewModel progressViewModel, int attempt);
    }

    [SingleInstance(As = new[] { typeof(IJobProgressPrintableTreeFactory) })]
    public class JobProgressPrintableTreeFactory : IJobProgressPrintableTreeFactory
    {
        public PrintableTree CreatePrintableTree(FullJobProgressViewModel progressViewModel, int attempt)
        {
            // A lookup returns an empty sequence for a key it lacks, so leaf jobs and messages get
            // empty child lists instead of failing.
            var jobGraph = progressViewModel.Jobs.ToLookup(j => j.ParentId);
            var messageGraph = progressViewModel.Messages.ToLookup(m => m.ParentId);

            // Jobs with a null ParentId are the roots of the job tree. Null messages likewise hang
            // directly under the attempt node.
            var rootJobs = jobGraph[null];

            return new PrintableTree([
                new DetailNode(0,
                    [
                        MessageNode.Empty with { Template = "Attempt: {0}", Arguments = new object[] { attempt } }
                    ],
                    messageGraph[null].Select(m => BuildMessageNode(m, messageGraph)).ToList(),
                    rootJobs.Select(job => BuildJobNode(job, jobGraph, messageGraph)).ToList())
            ]);
        }

        private PrintableTreeNode BuildJobNode(IPositionedJobViewModel job, 
            ILookup<string, IPositionedJobViewModel> jobGraph, 
            ILookup<string, IPositionedJobMessageViewModel> messageGraph)
        {
            // A job's children are its messages first, then its sub-jobs. For example, a job with
            // messages M1 and M2 and a child job J gives the order M1, M2, J.
            return new JobNode(job.Position,
                job.State,
                job.Result,
                job.Code,
                job.CodeType,
                job.CaptionArguments.ToList(),
                job.ElapsedTime,
                job.ElapsedTimeMinutes,
                messageGraph[job.Id].Select(m => BuildMessageNode(m, messageGraph)).Concat(jobGraph[job.Id].Select(j => BuildJobNode(j, jobGraph, messageGraph))).ToList());
        }

        private MessageNode BuildMessageNode(IPositionedJobMessageViewModel message,
            ILookup<string, IPositionedJobMessageViewModel> messageGraph)
        {
            return new MessageNode(message.Position, message.MessageType, message.Message, message.MessageArguments.ToList(),
                messageGraph[message.Id].Select(m => BuildMessageNode(m, messageGraph)).ToList());
        }
    }
}
