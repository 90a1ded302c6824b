// 订单页的弹出框：Open 把 url 以框架显示在页面之上（标题、宽、高）；弹出页保存后调 window.parent.JqueryDialog.SubmitCompleted，关闭并刷新页面
var JqueryDialog = {
    Open: function (button, title, url, width, height) {
        JqueryDialog.Close();
        var box = document.createElement('div');
        box.id = 'JqueryDialog';
        box.style.cssText = 'position:fixed;top:60px;left:50%;margin-left:-' + Math.round(width / 2) + 'px;background:#fff;border:1px solid #888;padding:4px;z-index:1000;';
        box.innerHTML = '<div><b></b><a href="#" style="float:right" onclick="JqueryDialog.Close();return false;">关闭</a></div><iframe frameborder="0"></iframe>';
        box.firstChild.firstChild.appendChild(document.createTextNode(title));
        var frame = box.lastChild;
        frame.style.width = width + 'px';
        frame.style.height = height + 'px';
        frame.src = url;
        document.body.appendChild(box);
    },
    Close: function () {
        var box = document.getElementById('JqueryDialog');
        if (box) box.parentNode.removeChild(box);
    },
    SubmitCompleted: function (message, close, reload) {
        if (message) alert(message);
        if (close) JqueryDialog.Close();
        if (reload) location.reload();
    },
    // 页面上只有 id 的按钮：确认后请求 url，成功（或没有 url）则转到 next
    Bind: function (id, question, url, next) {
        var button = document.getElementById(id);
        if (!button) return;
        button.onclick = function () {
            if (question && !confirm(question)) return;
            if (!url) { location.href = next; return; }
            var request = new XMLHttpRequest();
            request.open('GET', url);
            request.onload = function () {
                if (request.status == 200 && request.responseText != 'Lose' && request.responseText != 'false') location.href = next;
                else alert('操作失败，请重试');
            };
            request.send();
        };
    },
    // 同业订单页的资源、通知书与结算按钮
    BindOrder: function (code, productCode, leaveDate) {
        code = encodeURIComponent(code);
        var notice = '?code=' + code + '&productCode=' + encodeURIComponent(productCode) + '&leaveDate=' + leaveDate;
        JqueryDialog.Bind('ResourceLose', '确认要提交[资源不存在]吗？', '/ResourceCheck/ResourceLose?code=' + code, '/ResourceCheck/InitOrdersQuery');
        JqueryDialog.Bind('CreateTeamNotice', '确认要制作成团通知书吗？', '/ResourceCheck/CreateTeamInform?code=' + code, '/TeamOperation/ModifyCreateClustering' + notice);
        JqueryDialog.Bind('teamOut', '确认要制作出团通知书吗？', '/ResourceCheck/OutTeamInform?code=' + code, '/TeamOperation/ModifyCreateTours' + notice);
        JqueryDialog.Bind('PayMoneybtn', '', '', '/Supplier/SettlementCheck?code=' + code);
    }
};

// 确认收款按钮（同业签单）：收款框
function popCheckGathering(button, code, teamNum) {
    JqueryDialog.Open(button, '确认收款', '/B2CSubPage/SignReceivables?code=' + encodeURIComponent(code), 600, 540);
}
