-- Columns of products, channels, quotas and add-on products that the marketing screens read
create table if not exists HotInformation (
  InformationCode varchar(50) not null primary key,
  InformationName varchar(200) null,
  Type int not null default 0,
  ProductType int not null default 0
);

create table if not exists HotChannels (
  ChannelsCode varchar(50) not null primary key,
  InformationNum varchar(50) not null,
  ChannelsType int not null default 0
);

create table if not exists HotQuota (
  QuotaCode varchar(50) not null primary key,
  InformationNum varchar(50) not null,
  ChannelsCode varchar(50) not null,
  Dates datetime not null,
  AdultSellPrice decimal(18,2) not null default 0
);

create table if not exists SubOrdersDetail (
  SubOrdersDetailCode varchar(50) not null primary key,
  SubOrdersName varchar(200) not null,
  XmlKey int null,
  Deparmentcode varchar(50) null,
  DepartmentName varchar(200) null,
  IsValid int not null default 1
);
