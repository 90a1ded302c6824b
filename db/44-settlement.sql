-- Supplier settlement: resource checks of orders (costs), payment requests and their checks; menu
-- 单号：SeqNo17 资源审核（17…），SeqNo18 请款单（18…）
create sequence SeqNo17 start with 1;
create sequence SeqNo18 start with 1;

-- IsFixed 1 固定成本（库存的资源）2 非固定成本；IsGetMoney 0 未请款 2 已请款
-- CheckState：0 待核对 1 已核对 2 订单取消
create table VtResourceCheck (
  Id int not null auto_increment primary key,
  ResourceCheckCode varchar(50) not null unique,
  OrdersCode varchar(50) not null,
  TeamNum varchar(50) null,
  ResourcesCode varchar(50) not null,
  ResourcesName varchar(200) null,
  ResourcesType int not null default 0,
  SupplierCode varchar(50) null,
  SupplierName varchar(200) null,
  IsFixed int not null default 1,
  AdultManNum int not null default 0,
  OldManNum int not null default 0,
  ChildNum int not null default 0,
  TotalPayable decimal(18,2) not null default 0,
  TotalPrice decimal(18,2) null,
  TotalPocket decimal(18,2) null,
  IsGetMoney int not null default 0,
  CheckState int not null default 0,
  CreateDate datetime not null,
  key (OrdersCode)
);

-- 请款单：FinancingType 1 付款 2 收款；FundType 1 资源中转请款；BalanceType 见字典 SuppliersSettlementType；DrawState 0 待付 1 已付
create table VtResourceBalance (
  Id int not null auto_increment primary key,
  ResourceDrawCode varchar(50) not null unique,
  FinancingType int not null default 1,
  FundType int not null default 1,
  OrdersCode varchar(50) null,
  OrdersDetailCode varchar(50) null,
  OrderSource int not null default 0,
  TeamNum varchar(50) null,
  SupplierCode varchar(50) null,
  SupplierName varchar(200) null,
  BalanceType int not null default 0,
  BalanceDate datetime not null,
  DrawMoney decimal(18,2) null,
  DrawState int not null default 0,
  CreatedBy char(36) null,
  DrawDate datetime not null,
  ResourceCode varchar(50) null,
  ResourceCheckCode varchar(50) null,
  ExchangeRate decimal(18,4) not null default 1,
  isTicket int not null default 0,
  isFix varchar(10) null,
  key (OrdersCode),
  key (ResourceCheckCode)
);

create table VtResourceBalanceDetail (
  Id int not null auto_increment primary key,
  ResourceDrawCode varchar(50) not null,
  OrdersCode varchar(50) null,
  ResourceCheckCode varchar(50) null,
  key (ResourceDrawCode)
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0008-000000000041', '供应商结算', '/Supplier/SettlementOrder', 841);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0008-000000000041');

-- 团队操作记录（删除成本时写一条）
create table if not exists TeamOperateRecord (
  Id int not null auto_increment primary key,
  TeamNum varchar(50) null,
  OpState int not null,
  OperatorContent varchar(1000) null,
  OperatorId char(36) null,
  OperateDate datetime not null,
  key (TeamNum)
);
