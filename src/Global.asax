<%@ Application Codebehind="Global.asax.cs" Inherits="Vacation.MvcApplication" Language="C#" %>
