-- Columns the quota and channel screens read from products, resources and marketing rules
create table if not exists HotInformation (
  InformationCode varchar(50) not null primary key,
  InformationName varchar(200) null,
  State int not null default 0
);

-- ResourcesType：字典 ResourcesType；IsFixed 1 固定资源，2 非固定；IsValid 1 有效，0 无效
alter table HotResources
  add column if not exists ResourcesType int not null default 0,
  add column if not exists IsFixed int not null default 2,
  add column if not exists IsValid int not null default 1;

create table if not exists HotInformationMarketing (
  MarketingId int not null auto_increment primary key,
  QuotaCode varchar(50) not null,
  RuleType int not null default 0,
  IsValid int not null default 1,
  key (QuotaCode)
);
