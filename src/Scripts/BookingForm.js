// 预订表单：按所选出发日期的价格和人数填 PriceInfo；选会员的常用联系人、旅游卡余额、大客户及其下单人
(function () {
    var data = document.currentScript.dataset, f = document.querySelector("form [name=line_id]").form;
    var base = f.getAttribute("action").replace(/[^\/]*$/, ""), day = null, organ = "";
    function post(action, fields, done) {
        fetch(base + action, { method: "POST", body: new URLSearchParams(fields) })
            .then(function (r) { return r.text(); }).then(function (t) { done(t ? JSON.parse(t) : null); });
    }
    function num(name) { return Number(f[name].value) || 0; }
    function text(id, value) { document.getElementById(id).textContent = value; }
    function price() {
        if (!day || day.date != f.out_date.value) { f.PriceInfo.value = ""; return; }
        var rooms = f.visitor_info.value.split(";").filter(function (v) { return v.split(",")[6] == 1; }).length;
        var single = Number(document.getElementById("singleprice").value) || 0;
        var total = day.AdultSellPrice * (num("user_num") + num("old_num")) + day.ChildSellPrice * num("children_num") + single * rooms + num("totalInsurancePrice");
        f.PriceInfo.value = [day.AdultSellPrice, day.ChildSellPrice, single, total.toFixed(2)].join("|");
    }
    function options(select, list, value, label, more) {
        select.innerHTML = "";
        list.forEach(function (item) {
            var o = new Option(label(item), value(item));
            o.dataset.more = more ? more(item) : "";
            select.add(o);
        });
        select.onchange();
    }

    f.PriceInfo.readOnly = true;
    f.addEventListener("input", price);
    f.addEventListener("submit", function (e) {
        price();
        if (!f.PriceInfo.value) { e.preventDefault(); alert("所选出发日期没有价格"); }
    });
    f.out_date.addEventListener("change", function () {
        var date = f.out_date.value, d = date.split("-");
        price();
        if (d.length != 3) return;
        post(data.channel == 2 ? "GetOneTourB2B" : "GetOneTour", { date: date, productCode: f.line_id.value, channelsType: data.channel }, function (q) {
            if (date != f.out_date.value) return;
            day = q;
            if (q) q.date = date;
            text("day", q ? "成人 " + q.AdultSellPrice + "，儿童 " + q.ChildSellPrice + "，余位 " + (q.BasicQuota - q.UsedQuota) : "当天没有价格");
            price();
        });
        post("GetQuotaInfo", { yearId: d[0], monthId: Number(d[1]), productId: f.line_id.value, channelsType: data.channel, advanceDays: data.advance }, function (n) {
            text("month", "本月可订 " + n + " 位");
        });
    });

    if (data.account) {
        post("GetMembertraveller", { id: data.account }, function (list) {
            list.forEach(function (p) {
                var b = document.createElement("button");
                b.type = "button";
                b.textContent = p.Name;
                b.onclick = function () {
                    var card = p.CertifyNo ? [p.CertifyType || 6, p.CertifyNo] : [1, p.IDCard || ""], v = f.visitor_info.value.trim();
                    f.visitor_info.value = (v ? v + ";" : "") + [p.Name, p.Sex || 1].concat(card, [p.Mobile || "", 1, 0]).join(",");
                    price();
                };
                document.getElementById("contacts").appendChild(b);
            });
        });
        post("GetTravelCardBalance", {}, function (balance) {
            text("balance", balance.toFixed(2));
            f.travelCardBanlance.value = balance;
        });
    }

    if (f.BigCustomerInfo) {
        var customers = document.getElementById("customers"), employees = document.getElementById("employees");
        customers.onchange = function () {
            f.BigCustomerInfo.value = customers.value;
            organ = customers.value ? customers.selectedOptions[0].dataset.more : "";
        };
        employees.onchange = function () {
            if (employees.value) f.tourist_info.value = employees.value + "," + (f.tourist_info.value.split(",")[1] || "");
        };
        document.getElementById("findcustomer").onclick = function () {
            post("GetCustomerInfo", { info: document.getElementById("customer").value }, function (list) {
                options(customers, list, function (c) { return c.OrganName + "," + c.DistributorsCode + "," + (c.PayType || 1); },
                    function (c) { return c.DistributorsCode + " " + c.OrganName; }, function (c) { return c.OrganId; });
            });
        };
        document.getElementById("findemployee").onclick = function () {
            post("GetEmployeeInfo", { info: document.getElementById("employee").value, guid: organ }, function (list) {
                options(employees, list, function (e) { return e.Name; }, function (e) { return e.Code + " " + e.Name; });
            });
        };
    }
})();
