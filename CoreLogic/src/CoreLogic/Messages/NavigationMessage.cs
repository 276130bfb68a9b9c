/*
 * Message asking for navigation by push, pop, home or redirectHome, with the page Type to show.
 */
using System;

namespace CoreLogic.Messages
{
    public class NavigationMessage : NotificationMessage<NavigationMessage.NavAction>
    {
        public NavAction action { get; set; }
        public Type PageClass { get; set; }

        public enum NavAction
        {
            push,
            pop,
            home,
            redirectHome
        }
    }
}
