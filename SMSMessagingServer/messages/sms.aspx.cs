/*
 * Builds SMS records from form input, saves them to the message store as pending, and returns to
 * the message list. On the first request Page_Load fills the direction and format lists, plus one
 * channel list gathered from SMPP, HTTP and GSM modem channels. The send button runs SendMessage
 * only when the page validators pass, and store errors become exceptions whose message is shown on
 * the page.
 */
using System;
using AXMMCFGLib;

namespace SMSMessagingServer.messages
{
    public partial class sms : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                XConstants constants = new XConstantsClass();
                Channels channels = new ChannelsClass();

                this.ddlDirection.Items.Add(new System.Web.UI.WebControls.ListItem("Out", constants.MESSAGEDIRECTION_OUT.ToString()));
                this.ddlDirection.Items.Add(new System.Web.UI.WebControls.ListItem("In", constants.MESSAGEDIRECTION_IN.ToString()));

                this.ddlFormat.Items.Add(new System.Web.UI.WebControls.ListItem("Text", constants.MESSAGEBODYFORMAT_SMS_TEXT.ToString()));
                this.ddlFormat.Items.Add(new System.Web.UI.WebControls.ListItem("Data", constants.MESSAGEBODYFORMAT_SMS_DATA.ToString()));

                // The placeholder comes first, and its value is its own text. That value fails
                // int.TryParse in SendMessage, so picking it leaves ChannelID unset.
                this.ddlChannel.Items.Add("-- Any available channel --");
                // The three loops append to one list in the order SMPP, HTTP, GSM modem. Each loop
                // stops when the shared channels object reports a non-zero LastError.
                for (SmppChannel channel =  (SmppChannel)channels.FindFirstSmpp(string.Empty); channels.LastError == 0; channel = (SmppChannel)channels.FindNextSmpp())
                    this.ddlChannel.Items.Add(new System.Web.UI.WebControls.ListItem(channel.Description, channel.ID.ToString()));
                for (HttpChannel channel = (HttpChannel)channels.FindFirstHttp(string.Empty); channels.LastError == 0; channel = (HttpChannel)channels.FindNextHttp())
                    this.ddlChannel.Items.Add(new System.Web.UI.WebControls.ListItem(channel.Description, channel.ID.ToString()));
                for (GsmModemChannel channel = (GsmModemChannel)channels.FindFirstGsmModem(string.Empty); channels.LastError == 0; channel = (GsmModemChannel)channels.FindNextGsmModem())
                    this.ddlChannel.Items.Add(new System.Web.UI.WebControls.ListItem(channel.Description, channel.ID.ToString()));

                channels = null;
                constants = null;
            }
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
            // A non-numeric quantity gives zero and nothing is saved, though the redirect still
            // happens. A quantity of 2 saves two identical records.
            int.TryParse(this.txtQuantity.Text, out qty);
            for (int k = 0; k < qty; k++)
            {
                XMessage message = (XMessage)messageDB.Create();

                // Type is fixed to SMS, while format, channel and direction are set only when
                // their selected values parse as integers.
                message.Type = constants.MESSAGETYPE_SMS;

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
                message.FromAddress = this.txtFrom.Text;
                message.ToAddress = this.txtTo.Text;
                message.Body = this.txtBody.Text;

                object o = message;
                messageDB.Save(ref o);
                // A failed save closes the store before throwing, and copies saved in earlier
                // passes remain.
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

            // The redirect runs only after every copy was saved and the store closed.
            Response.Redirect("../default.aspx");
        }
    }
}
