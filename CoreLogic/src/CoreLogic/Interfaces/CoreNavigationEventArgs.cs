/*
 * Event data for a navigation request, carrying the Type of content wanted and an optional view
 * model, both fixed when constructed.
 */
using CoreLogic.ViewModels;
using System;

namespace CoreLogic.Interfaces
{
    public class CoreNavigationEventArgs : EventArgs
    {
        public CoreNavigationEventArgs(Type contentRequested, COREViewModel vm = null)
        {
            ContentRequested = contentRequested;
            VM = vm;
        }

        public Type ContentRequested { get; }

        public COREViewModel VM { get; }
    }
}
