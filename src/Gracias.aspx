<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Gracias.aspx.cs" Inherits="MelsaZa.Gracias" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Gracias</title>
    <%: Styles.Render("~/Content/css") %>
</head>
<body>
    <form id="GraciasForm" runat="server">
        <asp:Label ID="L1" runat="server" Text="Gracias por ayudarnos a mejorar" />
    </form>
</body>
</html>
