-- Marketing rules on quotas, campaigns, flash-sale rules and flash-sale quotas
create sequence VtMarketingSeq start with 1;
create sequence VtSeckillSeq start with 1;

-- 营销规则：RuleType 1 提前预订（RuleNum 天），2 多人同行（RuleNum 人）；Discount 每人优惠；IsValid 1 有效，0 无效
create table HotInformationMarketing (
  Id int not null auto_increment primary key,
  QuotaCode varchar(50) not null,
  RuleType int not null,
  RuleNum int not null default 0,
  Discount decimal(18,2) not null default 0,
  IsValid int not null default 1,
  CreateDate datetime not null,
  key (QuotaCode)
);

-- 营销活动：MarketType、OutCity（Departcity）、IsOpen 为字典键；OrderDetailType 为附加产品的 XmlKey
create table VtMarketing (
  Id bigint not null auto_increment primary key,
  MarketCode varchar(50) not null unique,
  MarketName varchar(200) not null,
  MarketType int not null default 0,
  OutCity varchar(50) null,
  StartDate datetime not null,
  EndDate datetime not null,
  IsOpen int not null default 0,
  OrderDetailType varchar(50) null,
  Content text null,
  CreateDate datetime not null
);

-- 秒杀规则：每个营销活动一条
create table VtSeckill (
  Scode varchar(50) not null primary key,
  MarketCode varchar(50) not null unique,
  PayType int not null default 0,
  Partaker int not null default 0,
  BookPersonNum int not null default 0,
  CreateDate datetime not null
);

-- 秒杀名额：活动中的一道库存
create table VtSeckillQuota (
  Id bigint not null auto_increment primary key,
  MarketCode varchar(50) not null,
  QuotaCode varchar(50) not null,
  SeckillPrice decimal(18,2) not null default 0,
  SeckillNum int not null default 0,
  StartTime datetime not null,
  EndTime datetime not null,
  IsOpen int not null default 0,
  CreateDate datetime not null,
  key (MarketCode),
  key (QuotaCode)
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0006-000000000031', '营销活动', '/MarketingActivities/Search', 631),
('00000000-0000-0000-0006-000000000032', '秒杀名额', '/MarketingActivities/SearchSecKillTours', 632);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000031'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000032');

-- 附加产品：营销活动的订单类型取自其中有效的项
create table SubOrdersDetail (
  SubOrdersDetailCode varchar(50) not null primary key,
  SubOrdersName varchar(200) not null,
  XmlKey int null,
  Deparmentcode varchar(50) null,
  DepartmentName varchar(200) null,
  IsValid int not null default 1
);
