-- Finance: online payments, receipt trade numbers; menu of the pay-in confirmation screens (batches: db/61, db/62)
-- 订单的在线支付：PayChannel（PayChannel），IsArrive（DaozhangState）0 确认中 1 已到账
create table PayNewOrderNo (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  TradeNo varchar(100) not null,
  PayChannel int not null default 0,
  PayMoney decimal(18,2) not null default 0,
  PayDate datetime not null default current_timestamp,
  IsArrive int not null default 0,
  ArriveDate datetime null,
  ArriveByName varchar(100) null,
  key (OrdersCode),
  key (TradeNo)
);

alter table VtProceedsRefund add column if not exists TradeNo varchar(100) null default null;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0011-000000000001', '单团缴款确认', '/SinglePayIn/SearchSinglePayIn', 1101),
('00000000-0000-0000-0011-000000000002', '单团收款确认', '/SinglePayIns/SearchSinglePayIn', 1102),
('00000000-0000-0000-0011-000000000003', '加款审核', '/SinglePayIns/SearchAdditionMoney', 1103),
('00000000-0000-0000-0011-000000000004', '单笔缴款', '/SinglePayment/SearchPayIn', 1104),
('00000000-0000-0000-0011-000000000005', '在线支付到账', '/OnlinePay/SearchOnlinePay', 1105),
('00000000-0000-0000-0011-000000000006', '财务开票', '/Invoice/SearchInvoice', 1106),
('00000000-0000-0000-0011-000000000007', '应收款报表', '/ReceivablesReport/SearchReceivablesReport', 1107);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0011-000000000001' and '00000000-0000-0000-0011-000000000019';
