/*
 * Builds an e-mail from a mobile question's settings and text, and sends it as soon as the view
 * model is constructed. The constructor starts CreateEmail without awaiting it, so sending runs in
 * the background and errors show up only in the core log. A send the web service does not
 * acknowledge with an id, or one that throws after the e-mail is built, is passed to the core
 * context to be queued.
 */
using CoreAngular.Models;
using CoreLogic.Helpers;
using CoreLogic.Models.Data;
using COREShared.CoreValue;
using System;
using System.Linq;
using Xamarin.Essentials;

namespace CoreLogic.Models
{
    public class EmailViewModel
    {
        MobileQuestion Question;
        private readonly CoreOSBridge coreOSBridge;

        public EmailViewModel(MobileQuestion question, CoreOSBridge p_coreOSBridge)
        {
            Question = question;
            coreOSBridge = p_coreOSBridge;
            CreateEmail();
        }

        /// <summary>
        /// As an async void method it cannot be awaited or observed by callers, which is why every
        /// failure is caught and logged inside it.
        /// </summary>
        private async void CreateEmail()
        {
            Communication email = new Communication();
            try
            {
                var emailAddress = Question.QuestionSettings.FirstOrDefault(x => x.SettingId == (int)COREShared.CoreValue.Setting.EmailDestination);
                var ccAddress = Question.QuestionSettings.FirstOrDefault(x => x.SettingId == (int)COREShared.CoreValue.Setting.EmailCCDestination);
                var bccAddress = Question.QuestionSettings.FirstOrDefault(x => x.SettingId == (int)COREShared.CoreValue.Setting.EmailBCCDestination);

                // Without a non-blank destination setting nothing is built or sent; Cc and Bcc are
                // optional and are copied only when non-empty.
                if (emailAddress != null && !string.IsNullOrWhiteSpace(emailAddress.SettingValue))
                {
                    email.To = emailAddress.SettingValue;

                    if (ccAddress != null && !string.IsNullOrEmpty(ccAddress.SettingValue))
                    {
                        email.Cc = ccAddress.SettingValue;
                    }
                    if (bccAddress != null && !string.IsNullOrEmpty(bccAddress.SettingValue))
                    {
                        email.Bcc = bccAddress.SettingValue;
                    }

                    email.Subject = Question.Text;
                    email.Content = Question.Description;
                    email.EncodedContent = Question.Description;
                    email.Type = CommunicationType.Email.ToString();
                    email.Status = CommunicationStatus.Pending.ToString();
                    // After ConfigureAwait(false), the remaining steps may continue on a
                    // background thread.
                    var CurrentSettings = await coreOSBridge.CoreDBContext.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.Mobile).ConfigureAwait(false);
                    email.ParticipantId = CurrentSettings.SelectedParticipantId;
                    var now = DateTime.UtcNow;
                    email.CreatedDate = now;
                    email.ModifiedDate = now;

                    WebServiceContext webServiceContext = new WebServiceContext(coreOSBridge);
                    var result = await webServiceContext.SendEmail(email);

                    // A result Id of 0 counts as not stored by the server, so the e-mail is handed
                    // to coreContext.SendEmail instead.
                    if (result.Id == 0)
                    {
                        coreOSBridge.coreContext.SendEmail(email);// schedule the email to be sent with shiny
                    }
                }
            }
            catch (Exception ex)
            {
                await coreOSBridge.CoreDBContext.AddCoreLog(LogType.Warning, "Error Sending Email: " + ex.ToString());

                // Only an e-mail built in full (its dates are set last) is queued when sending
                // fails; a failure while building it is only logged.
                if (email.CreatedDate != default(DateTime))
                    coreOSBridge.coreContext.SendEmail(email);// schedule the email to be sent with shiny
            }
        }
    }
}
