/*
 * Configures and runs an alert: Init takes p_altid and returns a bool, and ButtonAction handlers
 * are set separately for confirm, dismiss and snooze.
 */
using COREShared.CrossPlatforms;
using COREShared.Models;
using System;
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface IPhoneAlerter
    {
        bool Init(string p_altid);
        void BringToFront();
        void StopAlert();
        void RunAlert();
        event EventHandler NavigateHome;
        void SetConfirmAction(ButtonAction confirmButtonAction);
        void SetDismissAction(ButtonAction dismissButtonAction);
        void SetSnoozeAction(ButtonAction snoozeButtonAction);

        /// <summary>
        /// Awaitable, unlike the synchronous RunAlert.
        /// </summary>
        Task RunAlertOncePrepared();

        /// <summary>
        /// The dismiss and snooze texts default to null, so a caller may pass only a title, a
        /// message and a confirm text.
        /// </summary>
        void ConfigureAlertMessage(string title, string message, string confirm, string dismiss = null, string snooze = null);

        bool ShowAlertMessage();
    }
}
