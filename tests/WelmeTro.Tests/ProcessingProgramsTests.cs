/*
 * Seeds a TestStore with messages and runs a built processing program against it. Each test checks
 * the program's console output and the stored messages afterwards. A second run in the same store
 * confirms that messages already answered are not answered again. A store built with a setting
 * line checks that the program refuses to run when standalone processing is off.
 */
using System.Linq;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>The processing programs answer the incoming, pending messages.</summary>
    public class ProcessingProgramsTests
    {
        [Theory]
        [InlineData("Standalone_Processing")]
        [InlineData("StandaloneProcessing")]
        public void StandaloneProcessingRepliesOnceToEachPendingIncomingMessage(string strPart)
        {
            using (var store = new TestStore())
            {
                var c = store.Constants;
                // Two incoming pending messages, an SMS and an email, are seeded with an outgoing
                // pending one, which must be left alone.
                var objFirst = store.Add(c.MESSAGEDIRECTION_IN, c.MESSAGESTATUS_PENDING, "+3161111", "Lotto", "YES");
                var objSecond = store.Add(c.MESSAGEDIRECTION_IN, c.MESSAGESTATUS_PENDING, "ann@example.org", "info@example.org", "Hello", c.MESSAGETYPE_EMAIL, c.MESSAGEBODYFORMAT_EMAIL_HTML);
                var objOutgoing = store.Add(c.MESSAGEDIRECTION_OUT, c.MESSAGESTATUS_PENDING, "Lotto", "+3162222", "Draw");

                string strOutput = store.Run(strPart, "StandaloneProcessing.exe");

                // The count filter matches the two incoming pending messages and not the outgoing
                // one.
                Assert.Contains("Count [direction=1 AND status=2 AND statusdetails=0]: 2", strOutput);
                Assert.Contains("Ready.", strOutput);
                var all = store.Messages();
                // Three seeded messages plus two replies make 5.
                Assert.Equal(5, all.Length);
                Assert.All(all.Where(m => m.ID == objFirst.ID || m.ID == objSecond.ID), m => Assert.Equal(c.MESSAGESTATUS_SUCCESS, m.StatusID));
                Assert.Equal(c.MESSAGESTATUS_PENDING, all.Single(m => m.ID == objOutgoing.ID).StatusID);

                var reply = all.Single(m => m.Body == "Re: YES");
                // The reply swaps sender and recipient, is an outgoing pending SMS on channel 0,
                // and prefixes the body with "Re: ".
                Assert.Equal(new object[] { "Lotto", "+3161111", c.MESSAGEDIRECTION_OUT, c.MESSAGESTATUS_PENDING, c.MESSAGETYPE_SMS, 0 },
                             new object[] { reply.FromAddress, reply.ToAddress, reply.DirectionID, reply.StatusID, reply.TypeID, reply.ChannelID });
                var mailReply = all.Single(m => m.Body == "Re: Hello");
                // The email reply keeps the email type and HTML body format of the message it
                // answers.
                Assert.Equal(new object[] { "info@example.org", "ann@example.org", c.MESSAGETYPE_EMAIL, c.MESSAGEBODYFORMAT_EMAIL_HTML },
                             new object[] { mailReply.FromAddress, mailReply.ToAddress, mailReply.TypeID, mailReply.BodyFormatID });

                // The originals are now marked success, so a second run counts 0 and adds no
                // message.
                Assert.Contains("]: 0", store.Run(strPart, "StandaloneProcessing.exe"));
                Assert.Equal(5, store.Messages().Length);
            }
        }

        [Theory]
        [InlineData("Standalone_Processing")]
        [InlineData("StandaloneProcessing")]
        public void StandaloneProcessingRefusesWhenItIsOff(string strPart)
        {
            // The setting text given to the store switches standalone processing off.
            using (var store = new TestStore("StandaloneProcessing=0\n"))
            {
                store.Add(store.Constants.MESSAGEDIRECTION_IN, store.Constants.MESSAGESTATUS_PENDING, "+3161111", "Lotto", "YES");

                string strOutput = store.Run(strPart, "StandaloneProcessing.exe");

                Assert.Contains("Error: Standalone Processing is disabled.", strOutput);
                // The single seeded message is still pending, so the program changed nothing.
                Assert.Equal(store.Constants.MESSAGESTATUS_PENDING, store.Messages().Single().StatusID);
            }
        }

        [Fact]
        public void HighVolumeProcessingThanksEachSenderOnChannel3001()
        {
            using (var store = new TestStore())
            {
                var c = store.Constants;
                store.Add(c.MESSAGEDIRECTION_IN, c.MESSAGESTATUS_PENDING, "+3161111", "Poll", "B");
                // This message is already marked success, so only the "+3161111" one is counted,
                // giving "]: 1".
                store.Add(c.MESSAGEDIRECTION_IN, c.MESSAGESTATUS_SUCCESS, "+3163333", "Poll", "A");

                string strOutput = store.Run("High_Volume_Processing", "HighVolumeProcessing.exe");

                Assert.Contains("]: 1", strOutput);
                // The filter string limits the result to outgoing messages, and exactly one must
                // exist.
                var reply = store.Messages("direction=" + c.MESSAGEDIRECTION_OUT).Single();
                Assert.Equal(new object[] { "Thanks for your reply", 3001, "Poll", "+3161111", c.MESSAGESTATUS_PENDING },
                             new object[] { reply.Body, reply.ChannelID, reply.FromAddress, reply.ToAddress, reply.StatusID });
                // After the first run nothing is pending, so the count drops to 0.
                Assert.Contains("]: 0", store.Run("High_Volume_Processing", "HighVolumeProcessing.exe"));
            }
        }
    }
}
