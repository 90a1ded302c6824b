<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>标签对象</title></head>
<body>
<h1>标签对象</h1>
<form action="<%= Url.Action("GetTermObjList", "Term") %>" method="post"><p>查询对象：名称 <input type="text" name="ObjName" /> <input type="submit" value="查询" /></p></form>
<form action="<%= Url.Action("AddObj", "Term") %>" method="post"><p>新增对象：名称 <input type="text" name="ObjName" /> 说明 <input type="text" name="ObjRemark" /> <input type="submit" value="新增" /></p></form>
<form action="<%= Url.Action("EditObj", "Term") %>" method="post"><p>编辑对象：编号 <input type="text" name="ObjId" /> 名称 <input type="text" name="ObjName" /> 说明 <input type="text" name="ObjRemark" /> <input type="submit" value="保存" /></p></form>
<form action="<%= Url.Action("DeleteObj", "Term") %>" method="post"><p>删除对象：编号 <input type="text" name="ObjId" /> <input type="submit" value="删除" /></p></form>
</body>
</html>
