<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<div id="header">
<strong>度假系统</strong>
当前用户：<%= Html.Encode(BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name) %>
| <a href="<%= Url.Action("ModifyPassword", "User") %>" target="main">修改密码</a>
| <a href="<%= Url.Action("LoginOut", "User") %>">退出</a>
</div>
