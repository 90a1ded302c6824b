<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.HotChannelsQModel>" %>
<%@ Import Namespace="BELTETRA.Core.Tools" %>
<% var types = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionaryList("ChannelsType");
   var rows = Model.ChannelsModels.ToList();
   if (rows.All(c => !string.IsNullOrEmpty(c.ChannelsCode))) rows.Add(new BELTETRA.NewModels.Model.Vacation.HotChannelsModel { InformationNum = Model.InformationNum }); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>产品渠道</title></head>
<body>
<h1>产品渠道：<%= Html.Encode(Model.InformationNum) %></h1>
<div id="channels">
<% foreach (var c in rows) { %>
<p><%= string.IsNullOrEmpty(c.ChannelsCode) ? "新渠道" : Html.Encode(c.ChannelsCode) %>
<% using (Html.BeginForm("SaveChannels", "Channels", FormMethod.Post, new { style = "display:inline" })) { %>
<input type="hidden" name="ChannelsId" value="<%= c.ChannelsId %>" /><input type="hidden" name="ChannelsCode" value="<%= Html.Encode(c.ChannelsCode) %>" /><input type="hidden" name="InformationNum" value="<%= Html.Encode(c.InformationNum) %>" />
渠道类型 <select name="ChannelsType"><% foreach (var t in types) { %><option value="<%= t.Key %>"<%= t.Key == c.ChannelsType.ToString() ? " selected=\"selected\"" : "" %>><%= Html.Encode(t.Value) %></option><% } %></select>
返佣奖励金额 <input type="text" name="RewardMoney" value="<%= c.RewardMoney.ToString("0.00") %>" />
<input type="submit" value="<%= string.IsNullOrEmpty(c.ChannelsCode) ? "添加" : "保存" %>" />
<% } %>
<% if (!string.IsNullOrEmpty(c.ChannelsCode)) { %>
<a href="<%= Url.Action("SearchQuotas", "Quota", new { InformationCode = c.InformationNum, ChannelsCode = c.ChannelsCode }) %>">库存</a>
<a href="<%= Url.Action("SetQuotaMarketingRule", "MarketingRule", new { InformationCode = c.InformationNum, ChannelsCode = c.ChannelsCode }) %>">营销规则</a>
<form action="<%= Url.Action("DeleteChannel") %>" method="post" style="display:inline" onsubmit="return deleteChannel(this)"><input type="hidden" name="ChannelsCode" value="<%= Html.Encode(c.ChannelsCode) %>" /><input type="submit" value="删除" /></form>
<% } %></p>
<% } %>
</div>
<script>
function deleteChannel(form) {
    var body = new URLSearchParams(new FormData(form));
    fetch("<%= Url.Action("SearchQuotaByChannel") %>", { method: "POST", body: body }).then(function (r) { return r.text(); }).then(function (hasQuota) {
        if (hasQuota == "True") alert("该渠道下有库存，不能删除。");
        else fetch(form.action, { method: "POST", body: body }).then(function () { location.href = "<%= Url.Action("ModifyChannels", new { InformationNum = Model.InformationNum }) %>"; });
    });
    return false;
}
</script>
<form action="<%= Url.Action("CheckChannelsTypeIsExists") %>" method="post"><p>渠道类型是否已有
<input type="hidden" name="InformationNum" value="<%= Html.Encode(Model.InformationNum) %>" />
<select name="ChannelsType"><% foreach (var t in types) { %><option value="<%= t.Key %>"><%= Html.Encode(t.Value) %></option><% } %></select>
<input type="submit" value="检查" /></p></form>
<p><a href="<%= Url.Action("DetailChannels", new { InformationNum = Model.InformationNum }) %>">查看</a>
<a href="<%= Url.Action("ModifyQuota", "Quota", new { InformationCode = Model.InformationNum }) %>">库存管理</a></p>
</body>
</html>
