<%@ Application Codebehind="Global.asax.cs" Inherits="MelsaZa.Global" Language="C#" %>
