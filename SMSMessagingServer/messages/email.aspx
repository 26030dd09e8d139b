<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="email.aspx.cs" Inherits="SMSMessagingServer.messages.email" %>

<!DOCTYPE html>
<html>
<head>
    <title>SMS Messaging Server - New e-mail messages</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <h1>New e-mail messages</h1>
        <p><a href="../Default.aspx">Messages</a></p>
        <asp:ValidationSummary ID="vsSummary" runat="server" />
        <p><asp:Literal ID="litMessage" runat="server" /></p>
        <table>
            <tr><td>Direction</td><td><asp:DropDownList ID="ddlDirection" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDirection_SelectedIndexChanged" /></td></tr>
            <tr><td>Channel</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
            <tr><td>Format</td><td><asp:DropDownList ID="ddlFormat" runat="server" /></td></tr>
            <tr><td>From</td><td><asp:TextBox ID="txtFrom" runat="server" />
                <asp:RequiredFieldValidator ID="rfvFrom" runat="server" ControlToValidate="txtFrom" ErrorMessage="From is required." Text="*" /></td></tr>
            <tr><td>To</td><td><asp:TextBox ID="txtTo" runat="server" />
                <asp:RequiredFieldValidator ID="rfvTo" runat="server" ControlToValidate="txtTo" ErrorMessage="To is required." Text="*" /></td></tr>
            <tr><td>Cc</td><td><asp:TextBox ID="txtCc" runat="server" /></td></tr>
            <tr><td>Bcc</td><td><asp:TextBox ID="txtBcc" runat="server" /></td></tr>
            <tr><td>Subject</td><td><asp:TextBox ID="txtSubject" runat="server" Columns="40" />
                <asp:RequiredFieldValidator ID="rfvSubject" runat="server" ControlToValidate="txtSubject" ErrorMessage="Subject is required." Text="*" /></td></tr>
            <tr><td>Body</td><td><asp:TextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="6" Columns="40" />
                <asp:RequiredFieldValidator ID="rfvBody" runat="server" ControlToValidate="txtBody" ErrorMessage="Body is required." Text="*" /></td></tr>
            <tr><td>Schedule</td><td><asp:TextBox ID="txtSchedule" runat="server" /></td></tr>
            <tr><td>Quantity</td><td><asp:TextBox ID="txtQuantity" runat="server" Text="1" />
                <asp:RequiredFieldValidator ID="rfvQuantity" runat="server" ControlToValidate="txtQuantity" ErrorMessage="Quantity is required." Text="*" /></td></tr>
        </table>
        <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
    </div>
    </form>
</body>
</html>
