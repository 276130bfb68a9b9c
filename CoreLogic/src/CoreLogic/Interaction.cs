using System;
using COREShared.CoreValue;

namespace CoreLogic
{
    /// <summary>
    /// Each instance gets its own GUID when it is made.
    /// </summary>
    public class Interaction : ICoreDatum
    {
        #region ICoreDatum implementation
        /// <summary>
        /// Fixed when the instance is made and never changed, so two instances with equal fields
        /// are still different data.
        /// </summary>
        readonly Guid guid = Guid.NewGuid();
        public Guid GUID
        {
            get { return guid; }
        }
        #endregion

        /// <summary>
        /// Settable here, though ICoreDatum only reads it; it holds DateTime's default until set.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double PositionAccuracy { get; set; }
        /// <summary>
        /// The kind of notification this interaction responded to; Message holds its generated
        /// text.
        /// </summary>
        public Notification NotificationType { get; set; }
        /// <summary>
        /// The dynamic content generated for a notification message.
        /// </summary>
        public string Message { get; set; }
    }
}
