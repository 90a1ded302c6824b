<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>度假系统</title></head>
<body>
<p>欢迎使用度假系统，<%= Html.Encode(BELTETRA.Core.Web.GlobalContext.Current.UserInfo.Name) %>。请从左侧菜单选择功能。</p>
</body>
</html>
