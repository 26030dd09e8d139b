/*
 * Lists stored messages in a repeater, narrows them by a filter taken from the request, and
 * deletes the rows whose checkboxes are ticked. The messages property opens the message store,
 * reads the matching records one by one and closes the store again, and every handler rebinds the
 * repeater from it. The grid is bound in Page_Init on every request, so the rows are rebuilt
 * before posted checkbox state is applied and Delete can read which rows were ticked. After a
 * delete the list is read afresh.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AXMMCFGLib;


namespace SMSMessagingServer
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Each read opens the store and runs a new query, so every access shows the current
        /// records. It throws when the store cannot be opened.
        /// </summary>
        private IList<XMessage> messages
        {
            get
            {
                XMessageDB messageDB = new XMessageDBClass();
                XConstants constants = new XConstantsClass();

                messageDB.Open(true);
                if (messageDB.LastError != 0) throw (new Exception(string.Format("An error occured: {0}: {1}", messageDB.LastError.ToString(), messageDB.GetErrorDescription(messageDB.LastError))));

                XMessage record;
                // A missing filter becomes empty. Any value other than in, out, failed, sms or
                // email falls to the default case, which passes an empty condition and so lists
                // every message.
                string filter = string.IsNullOrEmpty(Request["filter"]) ? string.Empty : Request["filter"];

                switch (filter)
                {
                    case "in":
                        record = (XMessage)messageDB.FindFirstMessage("direction=" + constants.MESSAGEDIRECTION_IN.ToString(), string.Empty, 500);
                        break;
                    case "out":
                        record = (XMessage)messageDB.FindFirstMessage("direction=" + constants.MESSAGEDIRECTION_OUT.ToString(), string.Empty, 500);
                        break;
                    case "failed":
                        record = (XMessage)messageDB.FindFirstMessage("status=" + constants.MESSAGESTATUS_FAILED.ToString(), string.Empty, 500);
                        break;
                    case "sms":
                        record = (XMessage)messageDB.FindFirstMessage("type=" + constants.MESSAGETYPE_SMS.ToString(), string.Empty, 500);
                        break;
                    case "email":
                        record = (XMessage)messageDB.FindFirstMessage("type=" + constants.MESSAGETYPE_EMAIL.ToString(), string.Empty, 500);
                        break;
                    default:
                        record = (XMessage)messageDB.FindFirstMessage(string.Empty, string.Empty, 500);
                        break;
                }

                IList<XMessage> _messages = new List<XMessage>();
                // FindFirstMessage and FindNextMessage report the end of the results, or a
                // failure, through LastError. The loop therefore adds records until LastError
                // turns non-zero, and an empty result adds nothing.
                while (messageDB.LastError == 0)
                {
                    _messages.Add(record);

                    record = (XMessage)messageDB.FindNextMessage();
                }

                messageDB.Close();
                messageDB = null;
                constants = null;

                return (_messages);
            }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            this.gMessages.DataSource = this.messages;
            this.gMessages.DataBind();
        }

        protected void tvMessageCategories_Click(object sender, EventArgs e)
        {
            this.gMessages.DataSource = this.messages;
            this.gMessages.DataBind();
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                Delete();
            }
            catch (Exception ex) { this.litMessage.Text = ex.Message; }
            finally
            {
                // Rebinding in finally refreshes the list whether or not Delete threw. Rows
                // already removed disappear, and any error text stays on the page.
                this.gMessages.DataSource = this.messages;
                this.gMessages.DataBind();
            }
        }

        private void Delete()
        {
            XMessageDB messageDB = new XMessageDBClass();
            messageDB.Open(true);
            if (messageDB.LastError != 0) throw (new Exception(string.Format("An error occured: {0}: {1}", messageDB.LastError.ToString(), messageDB.GetErrorDescription(messageDB.LastError))));

            for (int i = 0; i < this.gMessages.Items.Count; i++)
            {
                RepeaterItem item = this.gMessages.Items[i];
                CheckBox chkDelete = (CheckBox)item.FindControl("chkDelete");
                Literal litId = (Literal)item.FindControl("litId");

                if (chkDelete.Checked)
                {
                    int id;
                    // A row is deleted only when its id text parses as an integer. For example, a
                    // ticked row showing 42 sends the condition ID = 42, and a row with unparsable
                    // text is skipped.
                    if (int.TryParse(litId.Text, out id))
                    {
                        messageDB.Delete("ID = " + id.ToString());
                    }
                }
            }

            messageDB.Close();
            messageDB = null;
        }
    }
}
