<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.Model.Vacation.HotInformationModel>" %>
<% var m = Model;
   var dict = new BELTETRA.Core.Tools.XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
   Func<string, string, string, string> select = (name, group, value) => {
       var html = "<select name=\"" + name + "\"><option value=\"\"></option>";
       foreach (var d in dict.GetDictionaryList(group))
           html += "<option value=\"" + Html.Encode(d.Key) + "\"" + (d.Key == value ? " selected=\"selected\"" : "") + ">" + Html.Encode(d.Value) + "</option>";
       return html + "</select>";
   }; %>
<form action="<%= Url.Action("SaveProduct", "Product") %>" method="post" enctype="multipart/form-data">
<input type="hidden" name="InformationId" value="<%= m.InformationId %>" />
<input type="hidden" name="InformationCode" value="<%= Html.Encode(m.InformationCode) %>" />
<input type="hidden" name="CreateByName" value="<%= Html.Encode(m.CreateByName) %>" />
<input type="hidden" name="CurrentOperatorType" value="<%= m.CurrentOperatorType %>" />
<table border="1">
<tr><th>编号</th><td id="code"><%= Html.Encode(m.InformationCode) %></td><th>录入人</th><td><%= Html.Encode(m.CreateByName) %></td></tr>
<tr><th>产品名称</th><td colspan="3"><input type="text" name="InformationName" value="<%= Html.Encode(m.InformationName) %>" size="60" /></td></tr>
<tr><th>产品类型</th><td><%= select("Type", "ProductType", m.Type.ToString()) %></td><th>线路类型</th><td><%= select("ProductType", "LineClass", m.ProductType.ToString()) %></td></tr>
<tr><th>出发城市</th><td><%= select("Departcity", "Departcity", m.Departcity) %></td><th>行程安排</th><td><%= select("Schedule", "Schedule", m.Schedule) %></td></tr>
<tr><th>支付方式</th><td><%= select("PaymentType", "PaymentType", m.PaymentType.ToString()) %></td><th>部门</th><td><%= select("Department", "LineDepartment", m.Department) %></td></tr>
<tr><th>紧急程度</th><td><%= select("Urgency", "Urgency", m.Urgency.ToString()) %></td><th>推荐级别</th><td><%= select("RecommendLevel", "RecommendLevel", m.RecommendLevel.ToString()) %></td></tr>
<tr><th>个性化标签</th><td><select name="TopicsTags"><option value=""></option>
<% foreach (var motif in m.MotifModels ?? new List<BELTETRA.NewModels.Model.Vacation.HotInformationMotifModel>()) { %><option value="<%= Html.Encode(motif.TagName) %>"<%= motif.TagName == m.TopicsTags ? " selected=\"selected\"" : "" %>><%= Html.Encode(motif.TagName) %></option><% } %>
</select></td><th>行程天数</th><td><input type="text" name="TravelDays" value="<%= m.TravelDays %>" /></td></tr>
<tr><th>热门</th><td><input type="checkbox" name="IsHot" value="true"<%= m.IsHot ? " checked=\"checked\"" : "" %> /><input type="hidden" name="IsHot" value="false" /></td>
<th>特价</th><td><input type="checkbox" name="IsSpecials" value="true"<%= m.IsSpecials ? " checked=\"checked\"" : "" %> /><input type="hidden" name="IsSpecials" value="false" /></td></tr>
<tr><th>产品特色</th><td colspan="3"><textarea name="Features" rows="4" cols="60"><%= Html.Encode(m.Features) %></textarea></td></tr>
<tr><th>视频</th><td colspan="3"><% if (!string.IsNullOrEmpty(m.VideoPath)) { %><a href="<%= Html.Encode(m.VideoPath) %>">当前视频</a> <% } %><input type="file" name="VideoPath" /></td></tr>
<% for (int i = 0; i < 3; i++) { %>
<tr><th>图片<%= i + 1 %></th><td colspan="3">名称 <input type="text" name="PictureModels[<%= i %>].PictureName" /> <input type="file" name="uploadImg<%= i %>" /></td></tr>
<% } %>
</table>
<p><input type="submit" value="保存" /></p>
</form>
<form action="<%= Url.Action("CheckProductNameIsExists", "Product") %>" method="post"><p>产品名称是否已存在 <input type="text" name="InformationName" /><input type="hidden" name="InformationCode" value="<%= Html.Encode(m.InformationCode) %>" /> <input type="submit" value="检查" /></p></form>
