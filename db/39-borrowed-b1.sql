-- Borrowed from the call-centre area for booking: a member's account and contacts (only the columns booking reads)
create table MemAccount (
  MemberId int not null primary key,
  Points int not null default 0,
  LevelId int not null default 0,
  TravelCardBalance decimal(18,2) not null default 0
);

create table Mem_Passenger (
  Id int not null auto_increment primary key,
  AccountId varchar(50) not null,
  Name varchar(100) not null,
  PinYinName varchar(200) null,
  Sex int null,
  Birthday datetime null,
  IDCard varchar(50) null,
  HuZhaoCard varchar(50) null,
  CertifyType int null,
  CertifyNo varchar(50) null,
  Mobile varchar(50) null,
  Tel varchar(50) null,
  Email varchar(100) null,
  Address varchar(200) null,
  key (AccountId)
);
