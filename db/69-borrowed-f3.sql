-- Team accounting tables the supplier payment pages read (owned by the team accounting desk)
create sequence if not exists SeqNoTC start with 1;

create table if not exists TeamCheck (
  Id int not null auto_increment primary key,
  CheckCode varchar(50) not null unique,
  TeamNum varchar(50) not null,
  CreateDate datetime not null,
  key (TeamNum)
);

create table if not exists TeamCheckRemarks (
  Id int not null auto_increment primary key,
  CheckCode varchar(50) not null,
  Remarks varchar(1000) null,
  CreateDate datetime not null,
  key (CheckCode)
);

create table if not exists TeamGroupDetail (
  Id int not null auto_increment primary key,
  TeamNum varchar(50) not null unique,
  Remark varchar(1000) null
);
