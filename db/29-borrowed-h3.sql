-- Products, channels, quotas, quota resources and team groups: only the columns the resource screens read
create table HotInformation (
  InformationCode varchar(50) not null primary key,
  InformationName varchar(200) null,
  State int not null default 0
);

create table HotChannels (
  ChannelsCode varchar(50) not null primary key,
  InformationNum varchar(50) not null,
  ChannelsName varchar(100) null,
  key (InformationNum)
);

create table HotQuota (
  QuotaCode varchar(50) not null primary key,
  InformationNum varchar(50) not null,
  ChannelsCode varchar(50) not null,
  Dates datetime not null,
  key (InformationNum, ChannelsCode, Dates)
);

create table HotQuotaResources (
  Id int not null auto_increment primary key,
  QuotaCode varchar(50) not null,
  ResourcesId int not null,
  key (QuotaCode),
  key (ResourcesId)
);

create table TeamGroup (
  TeamGroupCode varchar(50) not null primary key,
  TramNum varchar(50) null
);
