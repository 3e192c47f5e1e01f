/*
 * Holds one scheduled process definition: its identity, name, the options it runs with, whether
 * the schedule applies, the schedule itself, the email trigger and an optional last-modified
 * instant. Id and the Options reference are set only by the constructor; the other properties can
 * be reassigned.
 */
using System;
using NodaTime;

namespace ObmeDor.Core.DomainModel {
    public class ProcessConfiguration {
        public ProcessConfiguration(
            Guid id,
            string name,
            ScheduledProcessOptions processOptions,
            bool useSchedule,
            IProcessSchedule schedule,
            ProcessEmailTrigger sendEmail,
            Instant? lastModified
        ) {
            Id = id;
            Name = name;
            Options = processOptions;
            UseSchedule = useSchedule;
            Schedule = schedule;
            SendEmail = sendEmail;
            LastModified = lastModified;
        }

        public Guid Id { get; }
        public string Name { get; set; }
        public ScheduledProcessOptions Options { get; }
        public bool UseSchedule { get; set; }
        public IProcessSchedule Schedule { get; set; }
        public ProcessEmailTrigger SendEmail { get; set; }
        public Instant? LastModified { get; set; }
    }
}
