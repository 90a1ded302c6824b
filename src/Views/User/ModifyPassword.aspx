<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>修改密码</title></head>
<body>
<h1>修改密码</h1>
<form id="pwd" onsubmit="return save();"><%= Html.AntiForgeryToken() %>
<p><label>原密码 <input type="password" id="oldPassword" /></label></p>
<p><label>新密码 <input type="password" id="password" /></label></p>
<p><label>确认新密码 <input type="password" id="password2" /></label></p>
<p><input type="submit" value="保存" /> <span id="msg"></span></p>
</form>
<script>
function post(url, data, done) {
  var x = new XMLHttpRequest();
  x.open("POST", url);
  x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
  x.onload = function () { done(x.responseText); };
  x.send(data);
}
function save() {
  var msg = document.getElementById("msg");
  var p = document.getElementById("password").value;
  if (p === "" || p !== document.getElementById("password2").value) { msg.innerHTML = "两次输入的新密码不一致"; return false; }
  post("<%= Url.Action("ValidOldPassword") %>", "oldPassword=" + encodeURIComponent(document.getElementById("oldPassword").value), function (r) {
    if (r !== "Y") { msg.innerHTML = "原密码错误"; return; }
    post("<%= Url.Action("SaveLoginPassword") %>", "oldPassword=" + encodeURIComponent(document.getElementById("oldPassword").value) + "&password=" + encodeURIComponent(p)
      + "&__RequestVerificationToken=" + encodeURIComponent(document.getElementsByName("__RequestVerificationToken")[0].value), function (s) {
      location.href = "<%= Url.Action("ModifyPasswordResult") %>?data=" + encodeURIComponent(s);
    });
  });
  return false;
}
</script>
</body>
</html>
