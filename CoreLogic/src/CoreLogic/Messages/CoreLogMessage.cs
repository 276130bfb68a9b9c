/*
 * Message asking for a core log entry with a log type, text and optional participant id, sent
 * under its single AddCoreLog type.
 */
using COREShared.CoreValue;

namespace CoreLogic.Messages
{
    public partial class CoreLogMessage: NotificationMessage<CoreLogMessage.CoreLogMessageEnum>
    {
        public LogType LogType { get; set; }
        public string Message { get; set; }
        public int? ParticipantId { get; set; }
        public enum CoreLogMessageEnum
        {
            AddCoreLog
        }
    }
}
