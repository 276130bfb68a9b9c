/*
 * Stores one scheduled event for a participant as a SQLite row keyed by the string AltId, with an
 * optional link to an event schedule. Only ScheduledTime and ModifiedDate are required times;
 * start, completion, last interaction and notification times may be null. Additional events and
 * readings live only in in-memory collections.
 */
using System.Collections.Generic;
using System;

namespace CoreAngular.Models
{
	public class ScheduledEvent : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        /// <summary>
        /// Both collections start empty so they are not null after construction.
        /// </summary>
        public ScheduledEvent()
        {
        	this.AdditionalEvents = new HashSet<AdditionalEvent>();
        	this.EventReadings = new HashSet<EventReading>();
        }
	
        public int Id { get; set; }
        [SQLite.PrimaryKey]
        public string AltId { get; set; }
        /// <summary>
        /// Nullable, so an event can exist without an event schedule; indexed for lookup either
        /// way.
        /// </summary>
        [SQLite.Indexed]
        public Nullable<int> EventScheduleId { get; set; }
        [SQLite.Indexed]
        public int ParticipantId { get; set; }
        public System.DateTime ScheduledTime { get; set; }
        public Nullable<System.DateTime> StartTime { get; set; }
        public Nullable<System.DateTime> CompletedTime { get; set; }
        public Nullable<System.DateTime> LastInteractionTime { get; set; }
        /// <summary>
        /// Nullable bools have three states, so code reading DisabledFlag or IsTestFlag must handle
        /// null as well as true and false.
        /// </summary>
        public Nullable<bool> DisabledFlag { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public Nullable<System.DateTime> NotificationTime { get; set; }
        /// <summary>
        /// Both may be null, which differs from zero.
        /// </summary>
        public Nullable<int> TotalSnoozeMinutes { get; set; }
        public Nullable<int> SnoozeCounter { get; set; }
        public Nullable<bool> IsTestFlag { get; set; }
        public Nullable<int> LocalOffsetMinutes { get; set; }

        [SQLite.Ignore]
        public virtual ICollection<AdditionalEvent> AdditionalEvents { get; set; }
        [SQLite.Ignore]
        public virtual EventSchedule EventSchedule { get; set; }
        [SQLite.Ignore]
        public virtual Participant Participant { get; set; }
        [SQLite.Ignore]
        public virtual ICollection<EventReading> EventReadings { get; set; }
    }
}
