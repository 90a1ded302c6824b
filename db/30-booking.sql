-- Booking: orders, their price lines and travellers; quota use; menu
create sequence VtOrdersSeq start with 1;

-- 已预订人数：余位 = BasicQuota - UsedQuota
alter table HotQuota add column UsedQuota int not null default 0;

-- OrderType：1 会员 2 同业 3 大客户 4 门店；OrderState：1 新订单
create table VtOrders (
  OrdersId int not null auto_increment primary key,
  OrdersCode varchar(50) not null unique,
  OrderType int not null,
  MemberId int null,
  DistributorCode varchar(50) null,
  DistributorsName varchar(200) null,
  InformationCode varchar(50) not null,
  ProduceName varchar(200) null,
  ChannelsCode varchar(50) not null,
  LeaveDate date not null,
  AdultNum int not null default 0,
  ChildNum int not null default 0,
  OldNum int not null default 0,
  SingleRoomNum int not null default 0,
  FightRoom int not null default -1,
  TotalAccounts decimal(18,2) not null default 0,
  InsurancePrice decimal(18,2) not null default 0,
  UsePoints int not null default 0,
  UseTravelCardBalance decimal(18,2) not null default 0,
  PayType int not null default 0,
  IsSum int not null default 0,
  IsInvoice varchar(10) null,
  InvoiceInfo varchar(500) null,
  DistributionInfo varchar(500) null,
  LinkManName varchar(100) null,
  LinkManMobile varchar(50) null,
  Remark varchar(1000) null,
  OrderState int not null default 1,
  CreateByName varchar(100) null,
  CreateDate datetime not null,
  key (MemberId),
  key (DistributorCode),
  key (InformationCode, LeaveDate)
);

create table VtOrdersDetail (
  DetailId int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  PriceName varchar(50) not null,
  UnitPrice decimal(18,2) not null,
  Quantity int not null,
  Amount decimal(18,2) not null,
  key (OrdersCode)
);

-- PersonType：1 成人 2 儿童 3 老人
create table VtOrdersTraveller (
  TravellerId int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  Name varchar(100) not null,
  PinYinName varchar(200) null,
  Sex int not null default 0,
  CertifyType int not null default 0,
  CertifyNo varchar(50) null,
  Mobile varchar(50) null,
  PersonType int not null default 1,
  IsSingleRoom int not null default 0,
  key (OrdersCode)
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0007-000000000001', '会员预订', '/Booking/SearchResult', 701),
('00000000-0000-0000-0007-000000000002', '同业预订', '/Booking/SearchCustomerResult', 702),
('00000000-0000-0000-0007-000000000003', '大客户预订', '/Booking/ProductResult', 703);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0007-000000000001' and '00000000-0000-0000-0007-000000000019';
