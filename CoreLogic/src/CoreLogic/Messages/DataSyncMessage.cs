/*
 * Message about data syncing, typed as DataSynced, FetchValues or ParticipantIdSet, with options
 * for showing a modal, refreshing the view model, checking for a stage change and naming a
 * participant.
 */
namespace CoreLogic.Messages
{
    public class DataSyncMessage : NotificationMessage<DataSyncMessage.SyncMessageTypes>
    {
        public bool Modal { get; set; } = false;
        public string ModalMessage { get; set; }
        public bool RefreshVM { get; set; }
        public bool? CheckForStageChange { get; set; } = null;
        public int? ParticipantId { get ; set; }
        public enum SyncMessageTypes
        {
            DataSynced,
            FetchValues,
            ParticipantIdSet
        }
    }
}
