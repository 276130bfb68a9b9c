using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAngular.Models;
using CoreLogic.Models;
using CoreLogic.Models.Data;
using Xunit;

namespace CoreLogic.Tests
{
    public class EmailTests
    {
        static async Task Until(Func<bool> done)
        {
            // Polls up to 250 times at 20 ms, about 5 seconds. The last assert makes a timeout
            // fail the test.
            for (var i = 0; i < 250 && !done(); i++)
                await Task.Delay(20);
            Assert.True(done());
        }

        [Fact]
        public async Task QuestionEmailReachesTheServerOrWhileItIsDownIsQueuedForTheSender()
        {
            var server = await StudyServerHost.Start();
            var bridge = await Caller.Bridge();
            await Caller.SelectParticipant(bridge.CoreDBContext, 1, 5);
            var ctx = (RecordingCoreContext)bridge.coreContext;
            MobileQuestion Question(string subject) => new MobileQuestion { Text = subject, Description = "Please call me.", QuestionSettings = new List<QuestionTemplateSetting> { new QuestionTemplateSetting { SettingId = (int)COREShared.CoreValue.Setting.EmailDestination, SettingValue = "team@study.example" } } };
            List<Newtonsoft.Json.Linq.JObject> Sent(string subject) => server.Find("Communication", new[] { ("Subject", subject) });

            var first = Guid.NewGuid().ToString();
            // The constructor starts the send itself and nothing awaits it, hence the polling.
            new EmailViewModel(Question(first), bridge);
            await Until(() => Sent(first).Any());
            Assert.Equal(("team@study.example", "Please call me.", 5), (Sent(first)[0]["To"].ToString(), Sent(first)[0]["Content"].ToString(), (int)Sent(first)[0]["ParticipantId"]));
            // Sent straight to the server, so nothing was handed to the context.
            Assert.Empty(ctx.Asked);

            await StudyServerHost.Stop();
            var second = Guid.NewGuid().ToString();
            new EmailViewModel(Question(second), bridge);
            // With the server down, the email is handed to ICoreContext.SendEmail instead.
            await Until(() => ctx.Asked.Any());
            var (member, args) = ctx.Asked.Single();
            Assert.Equal(nameof(ICoreContext.SendEmail), member);
            var sender = new SendEmailService(bridge.authStorage, bridge.CoreDBContext, null);
            Assert.False(await sender.SendEmail((Communication)args[0]));

            await StudyServerHost.Start();
            // The restarted server keeps its store, so exactly one row for the second subject
            // shows this send arrived once.
            Assert.True(await sender.SendEmail((Communication)args[0]));
            Assert.Equal("team@study.example", Assert.Single(Sent(second))["To"].ToString());
        }
    }
}
