<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SMSMessagingServer._Default" %>

<!DOCTYPE html>
<html>
<head>
    <title>SMS Messaging Server - Messages</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <h1>Messages</h1>
        <p><a href="messages/sms.aspx">New SMS messages</a> | <a href="messages/email.aspx">New e-mail messages</a></p>
        <p><asp:Literal ID="litMessage" runat="server" /></p>
        <asp:TreeView ID="tvMessageCategories" runat="server" OnSelectedNodeChanged="tvMessageCategories_Click">
            <Nodes>
                <asp:TreeNode Text="All messages" NavigateUrl="~/Default.aspx" Expanded="true">
                    <asp:TreeNode Text="In" NavigateUrl="~/Default.aspx?filter=in" />
                    <asp:TreeNode Text="Out" NavigateUrl="~/Default.aspx?filter=out" />
                    <asp:TreeNode Text="Failed" NavigateUrl="~/Default.aspx?filter=failed" />
                    <asp:TreeNode Text="SMS" NavigateUrl="~/Default.aspx?filter=sms" />
                    <asp:TreeNode Text="E-mail" NavigateUrl="~/Default.aspx?filter=email" />
                </asp:TreeNode>
            </Nodes>
        </asp:TreeView>
        <asp:Repeater ID="gMessages" runat="server">
            <HeaderTemplate>
                <table border="1">
                    <tr><th></th><th>ID</th><th>Direction</th><th>Type</th><th>Status</th><th>From</th><th>To</th><th>Subject</th><th>Body</th><th>Channel</th></tr>
            </HeaderTemplate>
            <ItemTemplate>
                    <tr>
                        <td><asp:CheckBox ID="chkDelete" runat="server" /></td>
                        <td><asp:Literal ID="litId" runat="server" Text='<%# Eval("ID") %>' /></td>
                        <td><%# Eval("Direction") %></td>
                        <td><%# Eval("Type") %></td>
                        <td><%# Eval("Status") %></td>
                        <td><%# Server.HtmlEncode((string)Eval("FromAddress")) %></td>
                        <td><%# Server.HtmlEncode((string)Eval("ToAddress")) %></td>
                        <td><%# Server.HtmlEncode((string)Eval("Subject")) %></td>
                        <td><%# Server.HtmlEncode((string)Eval("Body")) %></td>
                        <td><%# Eval("ChannelID") %></td>
                    </tr>
            </ItemTemplate>
            <FooterTemplate>
                </table>
                <asp:Button ID="btnDelete" runat="server" Text="Delete checked messages" OnClick="btnDelete_Click" />
            </FooterTemplate>
        </asp:Repeater>
    </div>
    </form>
</body>
</html>
