/*
 * Sends one email through a web service context and returns true only when the returned mail
 * record has a nonzero Id. A static semaphore makes sends run one at a time across all instances.
 * Exceptions from the send are logged and turn into false, and a debug entry is logged after each
 * attempt.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using COREShared.CoreValue;
using COREShared.CoreValue.DBModels;

using CoreAngular.Models;
using CoreLogic.Interfaces;
using CoreLogic.Helpers;

namespace CoreLogic
{
    public class SendEmailService
    {
        /// <summary>
        /// Static with a count of 1, so it is shared by every instance and admits one send at a
        /// time.
        /// </summary>
        private static readonly SemaphoreSlim emailSemaphore = new SemaphoreSlim(1, 1);

        private readonly IAuthStorage _credentialStorage;
        private readonly WebServiceContext _webServiceContext;
        private readonly ICoreDBInfo _connFactory;

        private CoreDBContext CoreContext { get; set; }

        public SendEmailService(IAuthStorage credentialStorage, CoreDBContext coreDBContext, ICoreInsights p_coreInsights, ICoreDBInfo connFactory = null)
        {
            _credentialStorage = credentialStorage;
            _connFactory = connFactory;
            CoreContext = coreDBContext;

            _webServiceContext = new WebServiceContext(_credentialStorage, p_coreInsights, _connFactory, CoreContext);
        }

        public async Task<bool> SendEmail(Communication email)
        {
            bool retVal = false;
            // Awaited before the try, so the finally block releases only a slot that was actually
            // taken.
            await emailSemaphore.WaitAsync();
            try
            {
                SFUserMail result = await _webServiceContext.SendEmail(email);
                // An Id of 0 leaves the result false; a null result throws here and is caught,
                // also giving false.
                if (result.Id != 0)
                {
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                await CoreContext.AddCoreLog(LogType.ERROR, CoreUtil.StringifyException(e));
            }
            finally
            {
                emailSemaphore.Release();
            }

            // Runs after the semaphore is released, for both successful and failed sends.
            await CoreContext.AddCoreLog(LogType.COREDEBUGGING, "Send Email complete");
            return retVal;
        }
    }
}
