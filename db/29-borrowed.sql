alter table HotResources
  add column if not exists ResourcesId int not null auto_increment unique,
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
