namespace SMSMessagingServer
{
    public partial class _Default
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Literal litMessage;
        protected System.Web.UI.WebControls.TreeView tvMessageCategories;
        protected System.Web.UI.WebControls.Repeater gMessages;
    }
}
