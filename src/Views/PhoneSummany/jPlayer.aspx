<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% var title = Request.QueryString["Title"] ?? ""; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>通话录音 <%= Html.Encode(title) %></title></head>
<body>
<h1>通话录音 <%= Html.Encode(title) %></h1>
<audio id="record" controls="controls" src="<%= BELTETRA.Core.Configs.vacationPictureUrl %>/upload/record/<%= Url.Encode(title) %>.mp3">录音无法播放</audio>
</body>
</html>
