-- Channels, quotas, quota resources and resource columns that the product publish check reads
create table HotChannels (
  ChannelsCode varchar(50) not null primary key,
  InformationNum varchar(50) not null,
  ChannelsName varchar(50) not null,
  key (InformationNum)
);

create table HotQuota (
  QuotaCode varchar(50) not null primary key,
  ChannelsCode varchar(50) not null,
  Dates datetime not null,
  IsLock tinyint(1) not null default 0,
  StorePrice decimal(18,2) not null default 0,
  AdultSellPrice decimal(18,2) not null default 0,
  key (ChannelsCode)
);

create table HotQuotaResources (
  QuotaCode varchar(50) not null,
  ResourcesCode varchar(50) not null,
  primary key (QuotaCode, ResourcesCode)
);

alter table HotResources
  add column ResourcesId int not null auto_increment unique,
  add column ResourcesType int not null default 0,
  add column IsFixed int not null default 2;
