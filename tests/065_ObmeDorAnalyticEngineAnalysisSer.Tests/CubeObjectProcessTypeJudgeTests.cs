/*
 * Runs CubeObjectProcessTypeJudge against mocks for one measure group named Sales with one
 * partition and an Add/Add incremental load configuration. Only the warehouse load time and the
 * requested load type vary. The resulting process type is compared for loads before and after the
 * cube's last process, and for a full refresh.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using Moq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using Xunit;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    /// <summary>
    /// How a measure group of an incrementally loaded (Add) pipeline is processed, from the warehouse's load times
    /// against the cube's last process.
    /// </summary>
    public class CubeObjectProcessTypeJudgeTests
    {
        /// <summary>
        /// The fixed last-process time; test loads sit five minutes on either side of it.
        /// </summary>
        private static readonly DateTime Processed = new DateTime(2024, 1, 1, 10, 0, 0);

        private static ProcessType Judge(DateTime loaded, ProcessDataLoadType loadType)
        {
            // The mocked id generator returns "P", the same id as the only partition specifier
            // passed below.
            var judge = new CubeObjectProcessTypeJudge(Mock.Of<IAnalysisServicesCubeIdentifiersGenerator>(g => g.GeneratePartitionId() == "P"),
                Mock.Of<IDerivedIncrementalLoadTypeConfiguration>(c => c.Get(It.IsAny<IPipeline>()) ==
                    new IncrementalLoadTypeConfiguration(IncrementalLoadType.Add, IncrementalLoadType.Add)));
            // Only the second dictionary has an entry, keyed "Sales" like the measure group
            // specifier. The single load time fills both the list and the next value; the rest are
            // null.
            var times = new WarehouseCreatedTimesLookup(new Dictionary<string, WarehouseCreatedTimestamps>(),
                new Dictionary<string, WarehouseCreatedTimestamps> { ["Sales"] = new(new[] { loaded }, loaded, null, null) });
            return judge.MeasureGroupIncrementalProcessType(new MeasureGroupSpecifier("Sales", "Sales", "Sales"), Mock.Of<IPipeline>(),
                new[] { new PartitionSpecifier("P", "P") }, loadType, Processed, times).ProcessType;
        }

        [Fact]
        public void Rows_loaded_before_the_last_process_are_added_and_a_later_load_or_a_full_refresh_processes_in_full()
        {
            // A load at 9:55 against a 10:00 process gives ProcessAdd, and a load at 10:05 gives
            // ProcessFull. FullRefresh gives ProcessFull even for the 9:55 load.
            Assert.Equal(ProcessType.ProcessAdd, Judge(Processed.AddMinutes(-5), ProcessDataLoadType.Default));
            Assert.Equal(ProcessType.ProcessFull, Judge(Processed.AddMinutes(5), ProcessDataLoadType.Default));
            Assert.Equal(ProcessType.ProcessFull, Judge(Processed.AddMinutes(-5), ProcessDataLoadType.FullRefresh));
        }
    }
}
