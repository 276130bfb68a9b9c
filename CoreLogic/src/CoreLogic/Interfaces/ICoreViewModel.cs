namespace CoreLogic
{
    /// <summary>
    /// A view model that shows a busy state with a message.
    /// </summary>
    public interface ICoreViewModel
    {
        /// <summary>
        /// BusyMessage is the text shown while Busy is true.
        /// </summary>
        bool Busy { get; set; }
        string BusyMessage { get; set; }
    }
}
