<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<div id="footer">度假系统</div>
