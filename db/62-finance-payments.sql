-- Finance: supplier payment requests and payments, payment slips, traveller insurance; menu

-- 请款单的付款人（付款时记下）
alter table VtResourceBalance add column if not exists ChargerId char(36) null;

-- 成本的付款状态：0 未付 1 部分付款 2 全部支付
alter table VtResourceCheck add column if not exists BalanceState int not null default 0;

-- 订单、订单明细的供应商扣减（返还）款：供应商退款付讫时冲减
alter table VtOrders add column if not exists TotalPocket decimal(18,2) null default 0;
alter table VtOrdersDetail add column if not exists TotalPocket decimal(18,2) null default 0;

-- 合同的结算方式（字典 SettledType，4 单团结算）、对账邮箱与结算账户
alter table CommContract
  add column if not exists SettledType int not null default 4,
  add column if not exists RecName varchar(200) null,
  add column if not exists BankAccount varchar(200) null,
  add column if not exists SettledAccount varchar(200) null,
  add column if not exists SettledNum varchar(100) null;

alter table CrmSupplier
  add column if not exists SupplierEName varchar(200) null,
  add column if not exists ChargerName varchar(100) null,
  add column if not exists MobilePhone varchar(50) null;

-- 联系人的电话、手机（付款页读出的名字）
alter table CrmSupplierLinkMan
  add column if not exists LinkManTel varchar(50) as (Phone) virtual,
  add column if not exists LinkManPhone varchar(50) as (Mobile) virtual;

-- 资源的币种（付款单读出的名字，即 CurrencyType）
alter table HotResources add column if not exists Currency int as (CurrencyType) virtual;

-- 产品的计调：团款请款只列其计调的产品（未指定计调的产品人人可见）
alter table HotInformation add column if not exists ProductManagerId char(36) null;

-- 游客的保险（附加产品）与保单号，一位游客一份
create table if not exists VtTravellerInsurance (
  Id int not null auto_increment primary key,
  TravellerId int not null unique,
  OrdersCode varchar(50) not null,
  SubjoinProductCode varchar(50) not null,
  InsuranceNo varchar(100) null
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0011-000000000041', '团款请款', '/GroupPayMentSupply/CheckList', 1141),
('00000000-0000-0000-0011-000000000042', '订单付款', '/GroupPayMentOrder/InitPage', 1142),
('00000000-0000-0000-0011-000000000043', '团队付款', '/GroupPayMentTeam/InitPage', 1143),
('00000000-0000-0000-0011-000000000044', '月结付款', '/GroupPayMentMonth/InitPage', 1144),
('00000000-0000-0000-0011-000000000045', '供应商退款', '/GroupPayBack/InitPage', 1145),
('00000000-0000-0000-0011-000000000046', '付款单打印', '/GroupPayMentPrint/InitBalanceListGroup', 1146),
('00000000-0000-0000-0011-000000000047', '保险管理', '/Insurances/SearchInsurance', 1147);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0011-000000000041' and '00000000-0000-0000-0011-000000000059';
