<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Encuesta.aspx.cs" Inherits="MelsaZa.Encuesta" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Encuesta</title>
    <%: Styles.Render("~/Content/css") %>
</head>
<body>
    <form id="EncuestaForm" runat="server">
        <asp:TextBox ID="Comentarios" runat="server" TextMode="MultiLine" />
        <asp:Button ID="Enviar" runat="server" Text="Enviar" OnClick="Enviar_Click" />
    </form>
</body>
</html>
