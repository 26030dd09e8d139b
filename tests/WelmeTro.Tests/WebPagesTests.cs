/*
 * Starts the web pages on a fresh TestStore folder and drives them over HTTP, then checks what the
 * pages queued or deleted by reading the store's rows. Two facts also run StandaloneProcessing to
 * check the reply it queues for an incoming message. WebHost owns the server process and one
 * HttpClient. Its Post copies the hidden inputs of a page already fetched, so every postback
 * carries that page's ViewState, and a page must be got before it can be posted. The usings
 * dispose the host before the store, so the server stops before its data folder goes away.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace WelmeTro.Tests
{
    /// <summary>
    /// The SMS Messaging Server pages, served by its start.sh (nginx + fastcgi-mono-server4) on a
    /// free port and a fresh data folder, driven over HTTP with their postbacks and ViewState.
    /// </summary>
    public class WebPagesTests
    {
        /// <summary>
        /// Each line is kind;ID;display name;flag. The pages show the IDs and names as drop-down
        /// options, for example 3002 with its name on the SMS page.
        /// </summary>
        private const string Channels = "SMTP;1001;Office mail server;1\nPOP3;2001;Office mailbox;1\nGSMMODEM;3001;GSM modem;1\nSMPP;3002;SMPP provider;1\n";

        /// <summary>The pages' host, started by SMSMessagingServer's start.sh and stopped with SIGTERM.</summary>
        private sealed class WebHost : IDisposable
        {
            /// <summary>
            /// The bash process running start.sh. Dispose signals it by its process ID and waits
            /// for it to end.
            /// </summary>
            private readonly Process m_process;
            /// <summary>
            /// Bound to the loopback address and the chosen port. Get, Post and the startup poll
            /// all share this client.
            /// </summary>
            public readonly HttpClient Client;

            public WebHost(string strDataFolder)
            {
                // Port 0 lets the system pick a free port. The listener is stopped at once so that
                // start.sh can bind that port itself.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // The script path is quoted so spaces in the repository root survive, and the port
                // is its only argument. UseShellExecute must be false for EnvironmentVariables to
                // apply.
                var info = new ProcessStartInfo("bash", "\"" + Path.Combine(TestStore.RepoRoot, "SMSMessagingServer", "start.sh") + "\" " + nPort) { UseShellExecute = false };
                info.EnvironmentVariables["AXMMCFG_DATA"] = strDataFolder;
                m_process = Process.Start(info);
                // A single request may take up to 120 seconds before the client throws.
                Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + nPort + "/"), Timeout = TimeSpan.FromSeconds(120) };
                // Polls every 500 ms. Any status other than 502 Bad Gateway ends the wait. A
                // refused connection reaches here as an AggregateException from .Result and is
                // swallowed while i < 120. After that the filter no longer matches, and the
                // exception fails the test.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        if (Client.GetAsync("messages/sms.aspx").Result.StatusCode != HttpStatusCode.BadGateway)
                            break;
                    }
                    catch (AggregateException) when (i < 120) { }
                    // If the script exits early, this fails now instead of waiting out the whole
                    // poll.
                    Assert.False(m_process.HasExited, "start.sh ended");
                    Thread.Sleep(500);
                }
            }

            /// <summary>
            /// Any status other than 200 fails the test. On success it returns the response body.
            /// </summary>
            public string Get(string strPath)
            {
                HttpResponseMessage response = Client.GetAsync(strPath).Result;
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return response.Content.ReadAsStringAsync().Result;
            }

            /// <summary>Posts the page's form back as a browser would: its hidden fields (ViewState) and the given fields.</summary>
            public HttpResponseMessage Post(string strPath, string strPage, params string[] fields)
            {
                // Matches hidden inputs only when their attributes come in the order type, name,
                // id, value. Values are HTML-decoded because they sit encoded in the attribute,
                // and FormUrlEncodedContent encodes them again for the body. A name that repeats
                // would make ToDictionary throw.
                var values = Regex.Matches(strPage, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                    .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                // fields holds name/value pairs. A given field, such as __EVENTTARGET, overrides a
                // hidden one of the same name.
                for (int i = 0; i < fields.Length; i += 2)
                    values[fields[i]] = fields[i + 1];
                // The status is left to the caller. The client follows redirects, so a redirect
                // after Send returns the final page; the SMS test checks its path.
                return Client.PostAsync(strPath, new FormUrlEncodedContent(values)).Result;
            }

            public void Dispose()
            {
                Client.Dispose();
                // kill with no signal option sends SIGTERM. The assert gives the server 30 seconds
                // to stop.
                Process.Start("kill", m_process.Id.ToString()).WaitForExit();
                Assert.True(m_process.WaitForExit(30000));
            }
        }

        /// <summary>
        /// Same check as WebHost.Get, applied to a response that is already in hand, such as a
        /// postback's.
        /// </summary>
        private static string Body(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Four messages are added in order, so the store numbers them 1 to 4. The deletion check
        /// depends on those IDs.
        /// </summary>
        [Fact]
        public void MessageListShowsEachFilterAndDeletesCheckedMessages()
        {
            using (var store = new TestStore("StandaloneProcessing=1\n", Channels))
            using (var host = new WebHost(store.Folder))
            {
                var c = store.Constants;
                store.Add(c.MESSAGEDIRECTION_IN, c.MESSAGESTATUS_PENDING, "+3161111", "Lotto", "sms-in");
                store.Add(c.MESSAGEDIRECTION_OUT, c.MESSAGESTATUS_FAILED, "Lotto", "+3162222", "sms-out-failed");
                store.Add(c.MESSAGEDIRECTION_OUT, c.MESSAGESTATUS_SUCCESS, "info@example.org", "ann@example.org", "mail-out", c.MESSAGETYPE_EMAIL, c.MESSAGEBODYFORMAT_EMAIL_TEXT);
                store.Add(c.MESSAGEDIRECTION_IN, c.MESSAGESTATUS_SUCCESS, "bob@example.org", "info@example.org", "mail-in", c.MESSAGETYPE_EMAIL, c.MESSAGEBODYFORMAT_EMAIL_TEXT);
                var all = new[] { "sms-in", "sms-out-failed", "mail-out", "mail-in" };
                // Each query string maps to the bodies its list must show, in the order of all.
                // The empty key stands for the bare Default.aspx.
                var filters = new Dictionary<string, string[]>
                {
                    { "", all }, { "?filter=in", new[] { "sms-in", "mail-in" } }, { "?filter=out", new[] { "sms-out-failed", "mail-out" } },
                    { "?filter=failed", new[] { "sms-out-failed" } }, { "?filter=sms", new[] { "sms-in", "sms-out-failed" } }, { "?filter=email", new[] { "mail-out", "mail-in" } }
                };
                // The root page must link to each filtered list.
                string strTree = WebUtility.HtmlDecode(host.Get(""));
                foreach (var filter in filters)
                {
                    string strList = host.Get("Default.aspx" + filter.Key);
                    // Checks which of the four bodies appear as whole table cells, kept in the
                    // order of all, so the page's own row order does not matter.
                    Assert.Equal(filter.Value, all.Where(b => strList.Contains("<td>" + b + "</td>")).ToArray());
                    // The closing quote makes the href match exactly. Without it, Default.aspx
                    // alone would also match Default.aspx?filter=in.
                    Assert.Contains("Default.aspx" + filter.Key + "\"", strTree);
                }

                string strPage = host.Get("Default.aspx");
                // Maps the ID in the cell right after each checkbox's cell to that checkbox's
                // generated name. For example, 1 maps to the name of the first row's chkDelete.
                var boxes = Regex.Matches(strPage, "name=\"([^\"]*chkDelete)\"[^<]*</td>\\s*<td>(\\d+)</td>").Cast<Match>()
                    .ToDictionary(m => int.Parse(m.Groups[2].Value), m => m.Groups[1].Value);
                string strButton = Regex.Match(strPage, "name=\"([^\"]*btnDelete)\"").Groups[1].Value;
                // Checks messages 1 and 3 and posts the button's name and value so that the server
                // raises its click.
                string strAfter = Body(host.Post("Default.aspx", strPage, boxes[1], "on", boxes[3], "on", strButton, "Delete checked messages"));

                // Only messages 2 and 4 remain in the store, and the page returned by the same
                // postback already lists just those.
                Assert.Equal(new[] { 2, 4 }, store.Messages().Select(m => m.ID).ToArray());
                Assert.Equal(new[] { "sms-out-failed", "mail-in" }, all.Where(b => strAfter.Contains("<td>" + b + "</td>")).ToArray());
            }
        }

        [Fact]
        public void SmsPageQueuesMessagesThatStandaloneProcessingAnswers()
        {
            using (var store = new TestStore("StandaloneProcessing=1\n", Channels))
            using (var host = new WebHost(store.Folder))
            {
                var c = store.Constants;
                // The SMS page offers only the SMS channels (GSMMODEM and SMPP), not the mail
                // ones.
                string strPage = host.Get("messages/sms.aspx");
                Assert.Contains("<option value=\"3002\">SMPP provider</option>", strPage);
                Assert.Contains("<option value=\"3001\">GSM modem</option>", strPage);
                Assert.DoesNotContain("Office mail server", strPage);

                // Direction 2 with quantity 3 queues three identical outgoing rows on channel
                // 3002, with the schedule stored as typed.
                HttpResponseMessage response = host.Post("messages/sms.aspx", strPage, "ddlDirection", "2", "ddlChannel", "3002", "ddlFormat", "2",
                    "txtFrom", "Lotto", "txtTo", "+3162222", "txtBody", "48656C6C6F", "txtSchedule", "2030-01-02 03:04:05", "txtQuantity", "3", "btnSend", "Send");
                Assert.Contains("<h1>Messages</h1>", Body(response));
                // After Send the page redirects to the message list.
                Assert.Equal("/default.aspx", response.RequestMessage.RequestUri.AbsolutePath);
                // A fresh GET supplies new ViewState. This posts one incoming message with an
                // empty schedule.
                host.Post("messages/sms.aspx", host.Get("messages/sms.aspx"), "ddlDirection", "1", "ddlChannel", "3001", "ddlFormat", "1",
                    "txtFrom", "+3161111", "txtTo", "Lotto", "txtBody", "YES", "txtSchedule", "", "txtQuantity", "1", "btnSend", "Send");

                var sent = store.Messages("direction=2");
                Assert.Equal(3, sent.Length);
                Assert.All(sent, m => Assert.Equal(new object[] { c.MESSAGETYPE_SMS, c.MESSAGESTATUS_PENDING, 3002, 2, "Lotto", "+3162222", "48656C6C6F", "2030-01-02 03:04:05" },
                                                   new object[] { m.TypeID, m.StatusID, m.ChannelID, m.BodyFormatID, m.FromAddress, m.ToAddress, m.Body, m.ScheduledTime }));
                var received = store.Messages("direction=1").Single();
                Assert.Equal(new object[] { c.MESSAGETYPE_SMS, c.MESSAGESTATUS_PENDING, 3001, 1, "+3161111", "Lotto", "YES" },
                             new object[] { received.TypeID, received.StatusID, received.ChannelID, received.BodyFormatID, received.FromAddress, received.ToAddress, received.Body });

                // StandaloneProcessing is run on the same data folder, and its output must contain
                // "]: 1".
                Assert.Contains("]: 1", store.Run("Standalone_Processing", "StandaloneProcessing.exe"));
                // The processing queued an outgoing reply whose body is "Re: " plus the incoming
                // body, with From and To swapped.
                var reply = store.Messages("Body = 'Re: YES'").Single();
                Assert.Equal(new object[] { "Lotto", "+3161111", c.MESSAGEDIRECTION_OUT }, new object[] { reply.FromAddress, reply.ToAddress, reply.DirectionID });
            }
        }

        [Fact]
        public void EmailPageListsChannelsByDirectionAndQueuesMessages()
        {
            using (var store = new TestStore("StandaloneProcessing=1\n", Channels))
            using (var host = new WebHost(store.Folder))
            {
                var c = store.Constants;
                string strPage = host.Get("messages/email.aspx");
                // Posting __EVENTTARGET=ddlDirection acts like the list's auto-postback. Direction
                // 1 lists only the incoming mail channel.
                strPage = Body(host.Post("messages/email.aspx", strPage, "__EVENTTARGET", "ddlDirection", "ddlDirection", "1"));
                Assert.Contains("<option value=\"2001\">Office mailbox</option>", strPage);
                Assert.DoesNotContain("Office mail server", strPage);
                // Direction 2 lists only the outgoing mail channel.
                strPage = Body(host.Post("messages/email.aspx", strPage, "__EVENTTARGET", "ddlDirection", "ddlDirection", "2"));
                Assert.Contains("<option value=\"1001\">Office mail server</option>", strPage);
                Assert.DoesNotContain("Office mailbox", strPage);

                // Format 4 is stored as MESSAGEBODYFORMAT_EMAIL_HTML, and the date-only schedule
                // is stored as posted.
                HttpResponseMessage response = host.Post("messages/email.aspx", strPage, "ddlDirection", "2", "ddlChannel", "1001", "ddlFormat", "4",
                    "txtFrom", "info@example.org", "txtTo", "ann@example.org", "txtCc", "cc@example.org", "txtBcc", "bcc@example.org",
                    "txtSubject", "News", "txtBody", "<p>Hello <b>Ann</b></p>", "txtSchedule", "2030-01-02", "txtQuantity", "3", "btnSend", "Send");
                Assert.Contains("<h1>Messages</h1>", Body(response));
                // A fresh page is first switched to direction 1 so that its channel list offers
                // 2001 before the message is posted.
                strPage = Body(host.Post("messages/email.aspx", host.Get("messages/email.aspx"), "__EVENTTARGET", "ddlDirection", "ddlDirection", "1"));
                host.Post("messages/email.aspx", strPage, "ddlDirection", "1", "ddlChannel", "2001", "ddlFormat", "3",
                    "txtFrom", "bob@example.org", "txtTo", "info@example.org", "txtSubject", "Question", "txtBody", "When?", "txtQuantity", "1", "btnSend", "Send");

                var sent = store.Messages("direction=2");
                Assert.Equal(3, sent.Length);
                Assert.All(sent, m => Assert.Equal(new object[] { c.MESSAGETYPE_EMAIL, c.MESSAGESTATUS_PENDING, 1001, c.MESSAGEBODYFORMAT_EMAIL_HTML, "info@example.org", "ann@example.org", "cc@example.org", "bcc@example.org", "News", "<p>Hello <b>Ann</b></p>", "2030-01-02" },
                                                   new object[] { m.TypeID, m.StatusID, m.ChannelID, m.BodyFormatID, m.FromAddress, m.ToAddress, m.CcAddress, m.BccAddress, m.Subject, m.Body, m.ScheduledTime }));
                var received = store.Messages("direction=1").Single();
                Assert.Equal(new object[] { c.MESSAGETYPE_EMAIL, 2001, "bob@example.org", "info@example.org", "Question", "When?" },
                             new object[] { received.TypeID, received.ChannelID, received.FromAddress, received.ToAddress, received.Subject, received.Body });

                Assert.Contains("]: 1", store.Run("Standalone_Processing", "StandaloneProcessing.exe"));
                // As with SMS, processing answers the incoming mail with "Re: " plus its body,
                // sent back to its sender.
                var reply = store.Messages("Body = 'Re: When?'").Single();
                Assert.Equal(new object[] { "info@example.org", "bob@example.org", c.MESSAGETYPE_EMAIL }, new object[] { reply.FromAddress, reply.ToAddress, reply.TypeID });
            }
        }

        [Fact]
        public void SmsPageWithAnEmptyToShowsTheValidatorsMessageAndQueuesNothing()
        {
            using (var store = new TestStore("StandaloneProcessing=1\n", Channels))
            using (var host = new WebHost(store.Folder))
            {
                // The To field is posted empty. The page comes back as the form with the
                // validator's text, and nothing reaches the store.
                string strPage = Body(host.Post("messages/sms.aspx", host.Get("messages/sms.aspx"), "ddlDirection", "2", "ddlChannel", "3002", "ddlFormat", "1",
                    "txtFrom", "Lotto", "txtTo", "", "txtBody", "Draw", "txtQuantity", "2", "btnSend", "Send"));

                Assert.Contains("To is required.", strPage);
                Assert.Contains("<h1>New SMS messages</h1>", strPage);
                Assert.Empty(store.Messages());
            }
        }

        [Fact]
        public void SmsPageWithoutTheDataFolderShowsTheServersError()
        {
            // A unique path that nothing creates, so the server's data folder is missing.
            string strMissing = Path.Combine(Path.GetTempPath(), "axmmcfg-missing-" + Guid.NewGuid().ToString("N"));
            using (var host = new WebHost(strMissing))
            {
                // The channel is posted as the text of the "any channel" option.
                string strPage = Body(host.Post("messages/sms.aspx", host.Get("messages/sms.aspx"), "ddlDirection", "2", "ddlChannel", "-- Any available channel --", "ddlFormat", "1",
                    "txtFrom", "Lotto", "txtTo", "+3162222", "txtBody", "Draw", "txtQuantity", "1", "btnSend", "Send"));

                // The server's error code and text are shown in the page.
                Assert.Contains("An error occured: 15001: The data folder named by AXMMCFG_DATA does not exist.", strPage);
                // The failed send must not create the folder.
                Assert.False(Directory.Exists(strMissing));
            }
        }
    }
}
