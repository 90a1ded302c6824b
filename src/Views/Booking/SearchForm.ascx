<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<BELTETRA.NewModels.QModel.Vacation.TravelSearchQModel>" %>
<% var h = Model.HotInformation ?? new BELTETRA.NewModels.Model.Vacation.HotInformationModel();
   var action = (string)ViewData["SearchAction"]; %>
<% using (Html.BeginForm(action, "Booking", FormMethod.Get)) { %>
<p>线路名称 <input type="text" name="HotInformation.InformationName" value="<%= Html.Encode(h.InformationName) %>" />
目的地 <%= Html.DropDownList("HotInformation.Departcity", ((List<SelectListItem>)ViewData["DepartcityList"]).Select(i => new SelectListItem { Value = i.Value, Text = i.Text, Selected = i.Value == (h.Departcity ?? "") })) %>
产品类型 <%= Html.DropDownList("HotInformation.Type", ((List<SelectListItem>)ViewData["ProductTypeList"]).Select(i => new SelectListItem { Value = i.Value, Text = i.Text, Selected = i.Value == (h.Type == 0 ? "" : h.Type.ToString()) })) %>
线路类型 <%= Html.DropDownList("HotInformation.ProductType", ((List<SelectListItem>)ViewData["LineClassList"]).Select(i => new SelectListItem { Value = i.Value, Text = i.Text, Selected = i.Value == (h.ProductType == 0 ? "" : h.ProductType.ToString()) })) %>
主题 <%= Html.DropDownList("HotInformation.TopicsTags", ((List<SelectListItem>)ViewData["TopicsTagsList"]).Select(i => new SelectListItem { Value = i.Value, Text = i.Text, Selected = i.Value == (h.TopicsTags ?? "") })) %></p>
<p>筛选 <select name="TravelWhat"><% foreach (var o in new[] { "0:全部", "1:热门", "2:特价" }) { var kv = o.Split(':'); %><option value="<%= kv[0] %>"<%= kv[0] == Model.TravelWhat ? " selected=\"selected\"" : "" %>><%= kv[1] %></option><% } %></select>
排序 <select name="TravelSort"><% foreach (var o in new[] { "0:最新", "1:价格从低到高", "2:价格从高到低", "3:人气" }) { var kv = o.Split(':'); %><option value="<%= kv[0] %>"<%= kv[0] == Model.TravelSort ? " selected=\"selected\"" : "" %>><%= kv[1] %></option><% } %></select>
<input type="submit" value="搜索" /></p>
<% } %>
