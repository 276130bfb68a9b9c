/*
 * Stores one GPS fix per row, keyed by the string AltId, with nullable latitude, longitude and
 * accuracy plus study, participant, device and optional event context.
 */
using System;
using SQLite;

namespace CoreAngular.Models
{
    public class GPSLocation : SQLiteTable, ISQLiteFromPhoneOrServer
    {
        public int Id { get; set; }
        [PrimaryKey]
        public string AltId { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int? LocalOffsetMinutes { get; set; }
        public int StudyId { get; set; }
        public int ParticipantId { get; set; }
        public int? EventId { get; set; }
        public string ScheduledEventAltId { get; set; }
        public string Device { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// Double here, unlike the int Accuracy of the accelerometer and heart-rate rows.
        /// </summary>
        public double? Accuracy { get; set; }
    }
}
