/*
 * Builds the root query part summary builder from the SummaryModule and the attributed classes of
 * its own assembly, with the global Serilog logger registered. It checks that a set list holding a
 * wrapped member set is summarised as a tree: a SetList node, then a MemberSet node with the
 * wrapper skipped, then one Member node per member carrying its unique name.
 */
using System.Linq;
using GarmeFen.Portal.Models.QueryParts;
using GarmeFen.Portal.Modules;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Query.QueryParts;
using Pelvazo.Reflection.Assemblies;
using Xunit;
using QueryPartNode = GarmeFen.Portal.Models.QueryParts.QueryPartNode;

namespace GarmeFen.Portal.Tests
{
    public class QueryPartSummaryTests
    {
        [Fact]
        public void ASetListIsSummarisedAsATreeOfItsPartsThroughTheModulesBuilders()
        {
            var builder = new AutofacContainerBuilder();
            // The module is given an assembly provider listing only the assembly that holds
            // SummaryModule.
            builder.RegisterModule(new SummaryModule(Mock.Of<IPelvazoAssemblyProvider>(p => p.Assemblies == new[] { typeof(SummaryModule).Assembly })));
            builder.RegisterAttributedClasses(typeof(SummaryModule).Assembly);
            builder.RegisterInstance(Serilog.Log.Logger);
            var summaryBuilder = builder.Build().Resolve<IRootQueryPartSummaryBuilder>();

            // The member set stands in the list through a wrapper, which the summary looks through.
            var setList = new SetList();
            // The member set is added wrapped, so the summary must look through the wrapper to
            // reach it.
            setList.Sets.Add(new QueryPartWrapper(new MemberSet(new Member("[Date].[2024]"), new Member("[Date].[2025]"))));
            // The set list and its Sets go in, and exactly one root node is expected back.
            var summary = summaryBuilder.Build(setList, null, setList.Sets, null).Cast<QueryPartNode>().Single();

            Assert.Equal(nameof(SetList), summary.TypeName);
            var memberSet = summary.Children.Cast<QueryPartNode>().Single();
            Assert.Equal(nameof(MemberSet), memberSet.TypeName);
            // Member nodes keep the order the members were given in and carry their unique names.
            Assert.Equal(new[] { "[Date].[2024]", "[Date].[2025]" }, memberSet.Children.Cast<QueryPartNode>().Select(m => m.UniqueName));
            Assert.All(memberSet.Children.Cast<QueryPartNode>(), m => Assert.Equal(nameof(Member), m.TypeName));
        }
    }
}
