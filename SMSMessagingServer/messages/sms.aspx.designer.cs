namespace SMSMessagingServer.messages
{
    public partial class sms
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.ValidationSummary vsSummary;
        protected System.Web.UI.WebControls.Literal litMessage;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvChannel;
        protected System.Web.UI.WebControls.DropDownList ddlChannel;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvFrom;
        protected System.Web.UI.WebControls.TextBox txtFrom;
        protected System.Web.UI.WebControls.DropDownList ddlDirection;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvTo;
        protected System.Web.UI.WebControls.TextBox txtTo;
        protected System.Web.UI.WebControls.DropDownList ddlFormat;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvBody;
        protected System.Web.UI.WebControls.TextBox txtBody;
        protected System.Web.UI.WebControls.TextBox txtSchedule;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvQuantity;
        protected System.Web.UI.WebControls.TextBox txtQuantity;
        protected System.Web.UI.WebControls.Button btnSend;
    }
}
