/*
 * Builds the summary of a weekly scheduled event and reads its property rows back as text. The
 * ScheduledEvent is created without running a constructor, and only the fields the builder reads
 * are filled. The node factory wraps whatever children the builder produces in a ResourceNode, and
 * the time-zone provider offers UTC alone. Rows are then collected by caption from every category
 * node, and their single child is read as a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ScheduledEvents;
using GarmeFen.Portal.Models.Events;
using GarmeFen.Resources.Events;
using Moq;
using NodaTime;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ScheduledEventSummaryTests
    {
        [Fact]
        public void WeeklyEventSummaryReadsItsRecurrenceAndDaysAsText()
        {
            // The portal's scheduled-event summary: its labels (ScheduledEventText) and the weekday captions
            // ([LocalizableEnum(typeof(ScheduledEventsText))]) come from the parts' resources.
            var zone = new CommonTimeZone(TimeZoneInfo.Utc, DateTimeZone.Utc);
            // GetUninitializedObject runs no constructor, so every field not assigned below keeps
            // its default value.
            var item = (ScheduledEvent)FormatterServices.GetUninitializedObject(typeof(ScheduledEvent));
            item.TimeZone = zone.Tzdb;
            item.StartDateTime = new LocalDateTime(2026, 1, 5, 9, 0);
            item.RecurrenceRange = RecurrenceRange.OccurrenceCount;
            // With RecurrenceRange.OccurrenceCount and a count of 3, the end-date row is expected
            // to read "3 occurrences".
            item.OccurrenceCount = 3;
            // Interval 2 with the Monday and Friday flags: the expected rows are "2 weeks" and the
            // days Monday then Friday, in flag order.
            item.RecurrenceEvent = new WeeklyRecurrenceEvent(2, Weekdays.Monday | Weekdays.Friday);
            var nodes = new Mock<IResourceNodeFactory>();
            // The returned node keeps exactly the children the builder passes in, so
            // summary.Children are the builder's own categories.
            nodes.Setup(f => f.Create(item, It.IsAny<IEnumerable<ISummaryNode>>()))
                .Returns((Resource r, IEnumerable<ISummaryNode> children) => new ResourceNode(Guid.Empty, "Weekly", null, null, null, children));
            var builder = new ScheduledEventSummaryBuilder(Mock.Of<IResourcePropertiesSummaryBuilder>(),
                nodes.Object, Mock.Of<ITimeZoneProvider>(p => p.TimeZones == new[] { zone }));

            var summary = builder.Build(item, Mock.Of<ISummaryResourceProvider>(), CancellationToken.None).Result;

            // ToDictionary throws on a repeated caption, so captions must be unique across all
            // categories.
            var rows = summary.Children.OfType<CategoryNode>().SelectMany(c => c.Children).OfType<PropertyRowNode>()
                .ToDictionary(r => r.Caption, r => r.Children.Single());
            Assert.Equal("3 occurrences", ((ValueNode)rows[UserControlText.Label_EndDate]).Value);
            Assert.Equal("Weekly", ((ValueNode)rows[UserControlText.Label_Frequency]).Value);
            Assert.Equal("2 weeks", ((ValueNode)rows[ScheduledEventText.Label_Every]).Value);
            // The day row holds one IdentifiedNode per weekday, each wrapping a ValueNode with the
            // day's caption.
            Assert.Equal(new[] { "Monday", "Friday" },
                rows[ScheduledEventText.Label_On].Children.Cast<IdentifiedNode>().Select(d => ((ValueNode)d.Node).Value).ToArray());
        }
    }
}
