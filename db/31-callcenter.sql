-- Call centre: members as the call centre sees them (on CrmMember), their accounts, contacts, points events and
-- travel-card history, member levels, call notes, agents' leaving reports, and the messages the SMS stand-in sends
create sequence CrmMemberSeq start with 1001;
create sequence MemAccountSeq start with 1;
create sequence CrmPhoneSummanySeq start with 1;
create sequence CcLeavingReportSeq start with 1;

alter table CrmMember
  add MemberId int not null auto_increment unique,
  add AccountId varchar(50) null,
  add LevelId int null,
  add Tel varchar(50) null,
  add LoginName varchar(100) null,
  add CreatedBy varchar(50) null,
  add ModifiedBy varchar(50) null;

create table MemLevel (
  LevelId int not null primary key,
  LevelName varchar(50) not null,
  -- 1: a level an agent may give when registering a caller
  IsShort int not null default 0,
  SortNo int not null default 0
);

create table MemAccount (
  AccountId varchar(50) not null primary key,
  Points int not null default 0,
  TotalPoints int not null default 0,
  ConsumePoints int not null default 0,
  TravelCardBalance decimal(12,2) not null default 0
);

create table Mem_Passenger (
  PassengerId int not null auto_increment primary key,
  AccountId varchar(50) not null,
  Name varchar(100) null,
  PinYin varchar(200) null,
  Mobile varchar(50) null,
  CardNum varchar(50) null,
  Sex int null,
  Birthday datetime null,
  HuZhaoCard varchar(50) null,
  CertifyType int null,
  CertifyNo varchar(50) null,
  Tel varchar(50) null,
  Email varchar(100) null,
  Address varchar(200) null,
  ModifiedBy varchar(100) null,
  key (AccountId)
);

create table HisMemberPointsEvent (
  EventId int not null auto_increment primary key,
  AccountId varchar(50) not null,
  EventType int not null,
  EventSource varchar(20) null,
  Points int not null,
  Amount decimal(12,2) not null default 0,
  Remark varchar(200) null,
  CreatedDate datetime not null,
  CreatedBy varchar(50) null,
  key (AccountId)
);

create table MemTravelCardExpendHistory (
  HistoryId int not null auto_increment primary key,
  AccountId varchar(50) not null,
  Mobile varchar(50) null,
  ProductType varchar(20) null,
  UsedCardPrice decimal(12,2) not null,
  AccountBalance decimal(12,2) not null,
  OrdersCode varchar(50) null,
  Remark varchar(200) null,
  ExpendDate datetime not null,
  OperateBy char(36) null,
  OperateDate datetime null,
  key (AccountId)
);

create table CrmPhoneSummany (
  SummanyCode varchar(20) not null primary key,
  CustomerNum varchar(50) null,
  CustomerName varchar(100) null,
  Type varchar(10) null,
  CustomerType varchar(10) null,
  LordsCall varchar(50) null,
  CalledNumber varchar(50) null,
  LongDistance varchar(10) null,
  StartTime datetime null,
  TalkTime int not null default 0,
  StaffCode varchar(50) null,
  StaffName varchar(100) null,
  BusinessType varchar(20) null,
  ProductType varchar(20) null,
  InternationLine varchar(20) null,
  InlandLine varchar(20) null,
  FreeWalker varchar(20) null,
  InforSource varchar(20) null,
  Request varchar(1000) null,
  key (CustomerNum)
);

create table CcLeavingReport (
  LeavingCode varchar(20) not null primary key,
  StaffNo varchar(50) null,
  StaffName varchar(100) null,
  LeavingSubject varchar(20) null,
  LeavingDate datetime not null
);

-- what the SMS stand-in (stubs/SmsClient.cs) was asked to send
create table SmsMessage (
  Id int not null auto_increment primary key,
  Mobile varchar(50) null,
  Content varchar(1000) null,
  SendDate datetime not null
);

insert into MemLevel (LevelId, LevelName, IsShort, SortNo) values
(28, '直客', 1, 1),
(1, '一般用户', 1, 2),
(2, '银卡会员', 0, 3),
(3, '金卡会员', 0, 4);

-- the CRM's members get accounts
insert into MemAccount (AccountId, Points, TotalPoints) values ('A000001', 100, 100), ('A000002', 660, 660);
update CrmMember set AccountId = 'A000001', LevelId = 1 where MemCode = 'M000001';
update CrmMember set AccountId = 'A000002', LevelId = 2 where MemCode = 'M000002';
alter sequence MemAccountSeq restart with 3;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0007-000000000021', '会员来电', '/CallCenter/CallsScreen?loginMobile=', 721),
('00000000-0000-0000-0007-000000000022', '电话小结', '/PhoneSummany/SearchPhoneSummany', 722),
('00000000-0000-0000-0007-000000000023', '离席报备', '/CallCenter/Leaving', 723),
('00000000-0000-0000-0007-000000000024', '离席查询', '/CallCenter/ModifyLeaving', 724),
('00000000-0000-0000-0007-000000000025', '坐席设置', '/CallCenter/ModifyEmployee', 725);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0007-000000000021'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0007-000000000022'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0007-000000000023'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0007-000000000024'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0007-000000000025');
