<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sms.aspx.cs" Inherits="SMSMessagingServer.messages.sms" %>

<!DOCTYPE html>
<html>
<head>
    <title>SMS Messaging Server - New SMS messages</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <h1>New SMS messages</h1>
        <p><a href="../Default.aspx">Messages</a></p>
        <asp:ValidationSummary ID="vsSummary" runat="server" />
        <p><asp:Literal ID="litMessage" runat="server" /></p>
        <table>
            <tr><td>Direction</td><td><asp:DropDownList ID="ddlDirection" runat="server" /></td></tr>
            <tr><td>Channel</td><td><asp:DropDownList ID="ddlChannel" runat="server" />
                <asp:RequiredFieldValidator ID="rfvChannel" runat="server" ControlToValidate="ddlChannel" ErrorMessage="Choose a channel." Text="*" /></td></tr>
            <tr><td>Format</td><td><asp:DropDownList ID="ddlFormat" runat="server" /></td></tr>
            <tr><td>From</td><td><asp:TextBox ID="txtFrom" runat="server" />
                <asp:RequiredFieldValidator ID="rfvFrom" runat="server" ControlToValidate="txtFrom" ErrorMessage="From is required." Text="*" /></td></tr>
            <tr><td>To</td><td><asp:TextBox ID="txtTo" runat="server" />
                <asp:RequiredFieldValidator ID="rfvTo" runat="server" ControlToValidate="txtTo" ErrorMessage="To is required." Text="*" /></td></tr>
            <tr><td>Body</td><td><asp:TextBox ID="txtBody" runat="server" TextMode="MultiLine" Rows="4" Columns="40" />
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
