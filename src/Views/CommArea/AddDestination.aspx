<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<BELTETRA.NewModels.QModel.Vacation.CommAreaQModel>" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>目的地管理</title></head>
<body>
<h1>目的地管理</h1>
<p><button type="button" id="createJs">生成目的地脚本</button> <span id="jsResult"></span></p>

<h2>国外目的地</h2>
<p>区域 <select id="fArea"><% foreach (var item in (List<SelectListItem>)ViewData["ForeignAreaList"]) { %><option value="<%= Html.Encode(item.Value) %>"><%= Html.Encode(item.Text) %></option><% } %></select>
国家 <select id="fNation"><option value=""></option></select></p>
<p>新区域 <input type="text" id="fNewArea" /> <button type="button" id="fAddArea">添加区域</button>
新国家 <input type="text" id="fNewNation" /> <button type="button" id="fAddNation">添加国家</button></p>
<p>新目的地 <input type="text" id="fNewDest" /> <button type="button" id="fAddDest">添加目的地</button>
查询 <input type="text" id="fQuery" /> <button type="button" id="fQueryBtn">查询</button> <span id="fMessage"></span></p>
<div id="fList"><% Html.RenderPartial("~/Views/CommArea/ForeignAreaList.ascx", Model); %></div>

<h2>国内目的地</h2>
<p>区域 <select id="iArea"><% foreach (var item in (List<SelectListItem>)ViewData["InlandAreaList"]) { %><option value="<%= Html.Encode(item.Value) %>"><%= Html.Encode(item.Text) %></option><% } %></select>
省份 <select id="iNation"><option value=""></option></select></p>
<p>新目的地 <input type="text" id="iNewDest" /> <button type="button" id="iAddDest">添加目的地</button>
查询 <input type="text" id="iQuery" /> <button type="button" id="iQueryBtn">查询</button> <span id="iMessage"></span></p>
<div id="iList"><% Html.RenderPartial("~/Views/CommArea/InlandAreaList.ascx", Model); %></div>

<script>
var root = '<%= Url.Content("~/CommArea/") %>';
function $(id) { return document.getElementById(id); }
function post(action, data, done) {
    var x = new XMLHttpRequest();
    x.open('POST', root + action);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.onload = function () { done(x.responseText); };
    x.send(Object.keys(data).map(function (k) { return encodeURIComponent(k) + '=' + encodeURIComponent(data[k]); }).join('&'));
}
function fill(select, json) {
    select.length = 0;
    select.add(new Option('', ''));
    JSON.parse(json).forEach(function (a) { select.add(new Option(a.AreaName, a.Code)); });
}
// p: f 国外，i 国内
function setup(p, s) {
    var area = $(p + 'Area'), nation = $(p + 'Nation'), list = $(p + 'List');
    function show(html) { list.innerHTML = html; }
    function filter() {
        if (nation.value) post(s.filter, { code: nation.value, type: '2' }, show);
        else post(s.filter, { code: area.value, type: area.value ? '1' : '' }, show);
    }
    area.onchange = function () { fill(nation, '[]'); post(s.nations, { code: area.value }, function (json) { fill(nation, json); }); filter(); };
    nation.onchange = filter;
    list.onclick = function (e) {
        if (e.target.className != 'page') return;
        e.preventDefault();
        var data = { 'PagedSetting.PagedIndex': e.target.getAttribute('data-page') };
        data[s.areaField] = area.value;
        data[s.nationField] = nation.value;
        post(s.paging, data, show);
    };
    $(p + 'AddDest').onclick = function () {
        var name = $(p + 'NewDest').value;
        if (!name || !nation.value) { $(p + 'Message').textContent = '请选择' + s.nationLabel + '并填写目的地'; return; }
        post(s.proving, { value: name }, function (ok) {
            if (ok != 'true') { $(p + 'Message').textContent = '目的地已存在'; return; }
            var data = {};
            data[s.destField] = name;
            data[s.nationField] = nation.value;
            post(s.add, data, function (html) { $(p + 'Message').textContent = '已添加'; show(html); });
        });
    };
    $(p + 'QueryBtn').onclick = function () { post(s.query, { value: $(p + 'Query').value }, show); };
}
setup('f', { nations: 'GetForeignNation', filter: 'ForeignFilterData', paging: 'ForeignPaging', proving: 'ProvingAreaName', add: 'AddForeignDestination', query: 'QueryForeignName',
    areaField: 'ForeignAreaModel.Code', nationField: 'ForeignNation.Code', destField: 'ForeignDestination.AreaName', nationLabel: '国家' });
setup('i', { nations: 'GetInlandNation', filter: 'InlandFilterData', paging: 'InlandPaging', proving: 'ProvingInlandAreaName', add: 'AddInlandDestination', query: 'QueryInlandName',
    areaField: 'InlandAreaModel.Code', nationField: 'InlandProvinceModel.Code', destField: 'InlandDestination.AreaName', nationLabel: '省份' });
$('fAddArea').onclick = function () {
    if (!$('fNewArea').value) return;
    post('AddForeignArea', { value: $('fNewArea').value }, function (json) { fill($('fArea'), json); });
};
$('fAddNation').onclick = function () {
    if (!$('fArea').value || !$('fNewNation').value) return;
    post('AddForeignNation', { ParentCode: $('fArea').value, Value: $('fNewNation').value }, function (json) { fill($('fNation'), json); });
};
$('createJs').onclick = function () {
    post('CreateJavaScript', {}, function (r) { $('jsResult').innerHTML = r == 'false' ? '生成失败' : '已生成 <a href="<%= Url.Content("~/Scripts/Data/BackDestination.js") %>">BackDestination.js</a>'; });
};
</script>
</body>
</html>
