-- Tour groups: teams formed from a product's quota date and the orders booked on it, team leaders,
-- guide itineraries, the traveller and product columns the team prints read; menu
create sequence if not exists SeqNoTD start with 1;
create sequence if not exists SeqNoTL start with 1;

-- 团队：GroupCode 为 产品编号_出发日期(yyMMdd)，预订时组团；RouteType 为产品 ProductType（字典 LineClass）；TeamState 见字典 TeamState
alter table TeamGroup
  add column if not exists TramName varchar(200) null,
  add column if not exists ProductCode varchar(50) null,
  add column if not exists ProductName varchar(200) null,
  add column if not exists LeaveDate date null,
  add column if not exists RouteType int not null default 0,
  add column if not exists TeamState int not null default 1,
  add column if not exists CreateDate datetime null,
  add unique key if not exists (TramNum),
  add key if not exists (ProductCode, LeaveDate);

-- 团领队：LeaderNum 为领队资源 HotLeader.LeaderCode；Sex 0 男 1 女；LeaderPapersType 见字典 CardType
create table if not exists TeamLeader (
  Id int not null auto_increment primary key,
  TeamLeaderCode varchar(50) not null unique,
  TeamNum varchar(50) not null,
  LeaderNum varchar(50) null,
  LeaderName varchar(100) not null,
  Xing varchar(50) null,
  Ming varchar(50) null,
  Sex int not null default 0,
  Birthday date null,
  Birthplace varchar(100) null,
  LeaderPapersType int not null default 0,
  PapersNum varchar(50) null,
  IssueAt varchar(100) null,
  IssueDate date null,
  Phone varchar(50) null,
  key (TeamNum)
);

-- 导游排团单：每团一份行程 HTML
create table if not exists GuideTours (
  Id int not null auto_increment primary key,
  TeamCode varchar(50) not null unique,
  GuideTours mediumtext null
);

-- 领队的签证资源记在团成本里
alter table VtResourceCheck add column if not exists TeamLeaderCode varchar(50) null;

alter table TeamInGroupNotice add column if not exists FileName varchar(200) null;
alter table TeamOutGroupNotice
  add column if not exists FileName varchar(200) null,
  add column if not exists BalanceFileName varchar(200) null;

-- 名单打印所需的出行人证件信息
alter table VtOrdersTraveller
  add column if not exists Birthday date null,
  add column if not exists Birthplace varchar(100) null,
  add column if not exists IssueAt varchar(100) null,
  add column if not exists IssueDate date null;

-- 行程的交通、餐饮（字典 Traffic、DietType，逗号分隔）；产品的出入境口岸与最晚出团提前天数
alter table HotTravel
  add column if not exists Traffic varchar(50) not null default '0',
  add column if not exists Diet varchar(50) not null default '0';
alter table HotInformation
  add column if not exists AdvanceDays int not null default 0,
  add column if not exists ExitPort varchar(100) null,
  add column if not exists EntryPort varchar(100) null;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0010-000000000001', '团队操作', '/TeamOperation/QueryTeamModel', 1001);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0010-000000000001' and '00000000-0000-0000-0010-000000000009';
