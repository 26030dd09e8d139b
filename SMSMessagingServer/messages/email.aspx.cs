/*
 * Builds email records from form input, saves them to the message store as pending, and then
 * returns to the message list. Page_Load fills the direction and format lists once, and a change
 * of direction refills the channel list with outgoing or incoming channels. The send button checks
 * the page validators before SendMessage writes the records. Every list value is a store constant
 * turned into text, which SendMessage parses back to an integer, and any store error becomes an
 * exception whose message is shown on the page.
 */
using System;
using AXMMCFGLib;

namespace SMSMessagingServer.messages
{
    public partial class email : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled only on the first request. On postbacks their items and
            // selection come back from view state, so adding them again would duplicate them.
            if (!IsPostBack)
            {
                XConstants constants = new XConstants();

                this.ddlDirection.Items.Add(new System.Web.UI.WebControls.ListItem("Out", constants.MESSAGEDIRECTION_OUT.ToString()));
                this.ddlDirection.Items.Add(new System.Web.UI.WebControls.ListItem("In", constants.MESSAGEDIRECTION_IN.ToString()));

                this.ddlFormat.Items.Add(new System.Web.UI.WebControls.ListItem("Text", constants.MESSAGEBODYFORMAT_EMAIL_TEXT.ToString()));
                this.ddlFormat.Items.Add(new System.Web.UI.WebControls.ListItem("HTML", constants.MESSAGEBODYFORMAT_EMAIL_HTML.ToString()));

                constants = null;
            }
        }

        protected void ddlDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            IChannels channels = new AXMMCFGLib.ChannelsClass();
            XConstants constants = new XConstantsClass();

            this.ddlChannel.Items.Clear();
            // The placeholder's value is its own text, which does not parse as an integer.
            // Choosing it leaves ChannelID unset on the saved message.
            this.ddlChannel.Items.Add("-- Any available channel --");

            if (this.ddlDirection.SelectedValue == constants.MESSAGEDIRECTION_OUT.ToString())
            {
                // The loop stops when LastError turns non-zero, which ends the listing once no
                // more channels are found.
                for (SmtpChannel channel = (SmtpChannel)channels.FindFirstSmtp(string.Empty); channels.LastError == 0; channel = (SmtpChannel)channels.FindNextSmtp())
                    this.ddlChannel.Items.Add(new System.Web.UI.WebControls.ListItem(channel.Description, channel.ID.ToString()));
            }
            else
            {
                for (Pop3Channel channel = (Pop3Channel)channels.FindFirstPop3(string.Empty); channels.LastError == 0; channel = (Pop3Channel)channels.FindNextPop3())
                    this.ddlChannel.Items.Add(new System.Web.UI.WebControls.ListItem(channel.Description, channel.ID.ToString()));
            }


            channels = null;
            constants = null;
        }

        protected void btnSend_Click(object sender, EventArgs e)
        {
            if (this.Page.IsValid)
            {
                try
                {
                    SendMessage();
                }
                catch (Exception ex)
                {
                    this.litMessage.Text = ex.Message;
                }
            }
        }

        private void SendMessage()
        {
            XConstants constants = new XConstantsClass();
            XMessageDB messageDB = new XMessageDBClass();

            messageDB.Open(true);
            if (messageDB.LastError != 0) throw (new Exception(string.Format("An error occured: {0}: {1}", messageDB.LastError.ToString(), messageDB.GetErrorDescription(messageDB.LastError))));

            int qty;
            // A quantity that does not parse gives qty zero, so no record is written but the page
            // still redirects. For example, 3 saves three identical pending messages.
            int.TryParse(this.txtQuantity.Text, out qty);
            for (int k = 0; k < qty; k++)
            {
                XMessage message = (XMessage)messageDB.Create();
                if (messageDB.LastError != 0)
                {
                    // The text is taken before Close, which leaves the store closed for the next page.
                    Exception exCreate = new Exception(string.Format("An error occured: {0}: {1}", messageDB.LastError.ToString(), messageDB.GetErrorDescription(messageDB.LastError)));
                    messageDB.Close();
                    throw exCreate;
                }

                message.Type = constants.MESSAGETYPE_EMAIL;

                int bodyFormat;
                if (int.TryParse(this.ddlFormat.SelectedValue, out bodyFormat))
                { message.BodyFormat = bodyFormat; }

                int channelID;
                if (int.TryParse(this.ddlChannel.SelectedValue, out channelID))
                { message.ChannelID = channelID; }
                
                int direction;
                if (int.TryParse(this.ddlDirection.SelectedValue, out direction))
                { message.Direction = direction; }

                message.Status = constants.MESSAGESTATUS_PENDING;

                message.ScheduledTime = this.txtSchedule.Text;
                message.Subject = this.txtSubject.Text;
                message.FromAddress = this.txtFrom.Text;
                message.ToAddress = this.txtTo.Text;
                message.CcAddress = this.txtCc.Text;
                message.BccAddress = this.txtBcc.Text;
                message.Body = this.txtBody.Text;

                object o = message;
                messageDB.Save(ref o);
                // Each record is saved on its own, so when a later save fails the earlier copies
                // stay in the store.
                if (messageDB.LastError != 0)
                {
                    messageDB.Close();
                    message = null;
                    constants = null;

                    throw (new Exception(string.Format("An error occured: {0}: {1}", messageDB.LastError.ToString(), messageDB.GetErrorDescription(messageDB.LastError))));
                }

                o = null;
                message = null;
            }

            messageDB.Close();
            messageDB = null;
            constants = null;

            // This is reached only after every copy was saved and the store closed, and the
            // redirect leaves this form for the list page.
            Response.Redirect("../default.aspx");
        }
    }
}
