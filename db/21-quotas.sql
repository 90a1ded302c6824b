-- Product channels, quotas by date and channel, resources of a quota, total quota, team groups
create sequence HotChannelsSeq start with 1;
create sequence HotQuotaSeq start with 1;
create sequence HotTolQuotaSeq start with 1;

-- ChannelsType：字典 ChannelsType（1 B2C，2 B2B）；ChannelsName 为其名称
create table HotChannels (
  ChannelsId int not null auto_increment primary key,
  ChannelsCode varchar(50) not null unique,
  InformationNum varchar(50) not null,
  ChannelsType int not null,
  ChannelsName varchar(50) null,
  RewardMoney decimal(18,2) not null default 0,
  key (InformationNum)
);

-- 一个渠道每个出发日期一道库存
create table HotQuota (
  QuotaId int not null auto_increment primary key,
  QuotaCode varchar(50) not null unique,
  InformationNum varchar(50) not null,
  ChannelsCode varchar(50) not null,
  Dates date not null,
  BasicQuota int not null default 0,
  AdultSellPrice decimal(18,2) not null default 0,
  ChildSellPrice decimal(18,2) not null default 0,
  StorePrice decimal(18,2) not null default 0,
  IsLock tinyint(1) not null default 0,
  unique key (ChannelsCode, Dates),
  key (InformationNum)
);

create table HotQuotaResources (
  QuotaCode varchar(50) not null,
  ResourcesCode varchar(50) not null,
  primary key (QuotaCode, ResourcesCode)
);

create table HotTolQuota (
  TolQuotaId int not null auto_increment primary key,
  TolQuotaCode varchar(50) not null unique,
  InformationNum varchar(50) not null unique,
  TolQuotaNum int not null default 0
);

-- 团队：GroupCode 为 产品编号_出发日期(yyMMdd)，TramNum 为团号
create table TeamGroup (
  GroupCode varchar(50) not null primary key,
  TramNum varchar(50) null
);
