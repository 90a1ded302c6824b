-- Orders: the order desks' columns on booking's VtOrders/VtOrdersDetail, claims, records, remarks, files, invoices,
-- delivery, refunds, cancel requests, out-group notices; roles; menu
-- OrderType (booking: 1 会员 2 同业 3 大客户 4 门店) gives OrderSource: 会员 1 线路 / 2 自由行 (自由行产品), 同业 3, 门店 4, 大客户 5.
-- OrderState 1 is OrderState.新订单; OperateState 101 is OperateState.新订单 (see the enums).
alter table VtOrders
  add column PayState int not null default 1,
  add column OperateState int not null default 101,
  add column OrderSource int not null default 1,
  add column ProductType int not null default 0,
  add column TotalPaid decimal(18,2) not null default 0,
  add column FinalPayTime datetime null,
  add column TeamNum varchar(50) null,
  add column IsOnLinePay int not null default 2,
  add column IsClearBit int not null default 0,
  add key (OperateState);

-- OrderDetailLevel：1 产品价格 2 订单需求
alter table VtOrdersDetail
  add column ProductCode varchar(50) null,
  add column OrderDetailLevel int not null default 1,
  add column IsAvlid int not null default 1;

-- OrdersGetState：1 正在领用 0 历史
create table VtOrdersGet (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  OrdersGetEmployee char(36) not null,
  RoleId varchar(36) null,
  CheckInDate datetime not null,
  IpLocation varchar(50) null,
  OrdersGetState int not null,
  OperatState int null,
  key (OrdersCode),
  key (OrdersGetEmployee)
);

create table VtOrdersRecord (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  OperateType int not null,
  OperateContent varchar(1000) null,
  OperateId char(36) not null,
  OperateName varchar(100) null,
  OperateDate datetime not null,
  key (OrdersCode)
);

create table VtInteriorRemark (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  OperateContent varchar(1000) not null,
  OperateMan char(36) not null,
  OperateManName varchar(100) null,
  OperateDate datetime not null,
  key (OrdersCode)
);

create table VtOrdersFile (
  FileId bigint not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  FileName varchar(200) null,
  FileUrl varchar(500) not null,
  CreateByName varchar(100) null,
  CreateDate datetime not null,
  key (OrdersCode)
);

create table VtInvoice (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  InvoiceTitle varchar(200) null,
  InvoiceContent varchar(500) null,
  InvoiceMoney decimal(18,2) not null default 0,
  key (OrdersCode)
);

create table VtInvoiceDetail (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  InvoiceNo varchar(50) null,
  InvoiceMoney decimal(18,2) not null default 0,
  InvoiceDate datetime not null,
  key (OrdersCode)
);

create table VtDelivery (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  Consignee varchar(100) null,
  Mobile varchar(50) null,
  Address varchar(500) null,
  key (OrdersCode)
);

-- ProceedsType：1 收款 2 退款
create table VtProceedsRefund (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  ProceedsType int not null,
  Money decimal(18,2) not null default 0,
  Remark varchar(500) null,
  OperateName varchar(100) null,
  OperateDate datetime not null,
  key (OrdersCode)
);

create table VtRequestRefund (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  RefundType int not null default 1,
  RefundMoney decimal(18,2) not null default 0,
  Reason varchar(500) null,
  PayoutState int not null default 0,
  CreateDate datetime not null,
  key (OrdersCode)
);

create table VtCancelOrder (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  CancelType int not null default 0,
  Reason varchar(500) null,
  CreateDate datetime not null,
  key (OrdersCode)
);

create table TeamOutGroupNotice (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  FilePath varchar(500) null,
  key (OrdersCode)
);

-- 领用记录所记的角色（B2CController.InsertOrderGet）
insert into Role (RoleId, RoleName) values
('408195FD-97A7-43E9-A9F7-DF83AE08CF2B', 'B2C跟单');

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0008-000000000001', 'B2C跟单', '/B2C/OrderIndex', 801),
('00000000-0000-0000-0008-000000000002', '协调变更订单', '/ChangeOrder/OrderIndex', 802);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0008-000000000001' and '00000000-0000-0000-0008-000000000009';
