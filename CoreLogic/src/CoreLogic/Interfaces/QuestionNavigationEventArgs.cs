/*
 * Event data carrying the MobileQuestion that raised a question navigation event.
 */
using System;
using CoreLogic.Models.Data;

namespace CoreLogic.Interfaces
{
    public class QuestionNavigationEventArgs : EventArgs
    {
        public QuestionNavigationEventArgs(MobileQuestion sender)
        {
            Sender = sender;
        }

        public MobileQuestion Sender { get; }
    }
}
