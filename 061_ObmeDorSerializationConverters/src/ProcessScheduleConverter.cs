/*
 * Converts a process schedule, which is either daily or interval-based, to and from
 * SProcessSchedule. Each direction defines one lambda per schedule kind and lets the object's own
 * Match method choose between them. Interval fields and the daily Time and TimeZone are copied
 * directly. Daily day flags are stored as a list of booleans instead of a BitArray.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IProcessScheduleConverter) })]
    public class ProcessScheduleConverter : ReferenceTypeConverter<IProcessSchedule, SProcessSchedule>, IProcessScheduleConverter
    {
        protected override SProcessSchedule ToSerializationModelWhenNotNull(IProcessSchedule domainModel)
        {
            // Only Days needs work, because the BitArray is turned into a list of booleans through
            // BitArrayToArray.
            Func<DailySchedule, SProcessSchedule> onDaily = daily => new SDailyProcessSchedule()
            {
                Days = ProcessScheduleConverter.BitArrayToArray(daily.Days),
                Time = daily.Time,
                TimeZone = daily.TimeZone
            };
            Func<IntervalSchedule, SProcessSchedule> onInterval = interval => new SIntervalProcessSchedule()
            {
                Interval = interval.Interval,
                Start = interval.Start,
                End = interval.End,
                TimeZone = interval.TimeZone
            };
            return domainModel.Match<SProcessSchedule>(onDaily, onInterval);
        }

        protected override IProcessSchedule ToDomainModelWhenNotNull(SProcessSchedule serializationModel)
        {
            // The stored booleans become a new BitArray of the same length, so bit i keeps its
            // meaning: for example, [true, false, true] gives a three-bit array with bits 0 and 2
            // set.
            Func<SDailyProcessSchedule, IProcessSchedule> onDaily = daily => new DailySchedule(new System.Collections.BitArray(daily.Days.ToArray<bool>()), daily.Time, daily.TimeZone);
            Func<SIntervalProcessSchedule, IProcessSchedule> onInterval = interval => new IntervalSchedule(interval.Interval, interval.Start, interval.End, interval.TimeZone);
            return serializationModel.Match<IProcessSchedule>(onDaily, onInterval);
        }

        // Copies the bits one at a time into a new list, starting at index 0, so an empty BitArray
        // yields an empty list and the order matches what the reverse direction expects.
        private static System.Collections.Generic.IList<bool> BitArrayToArray(System.Collections.BitArray source)
        {
            System.Collections.Generic.List<bool> boolList = new System.Collections.Generic.List<bool>();
            for (int index = 0; index < source.Count; ++index)
                boolList.Add(source[index]);
            return boolList;
        }
    }
}
