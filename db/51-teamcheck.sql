-- Team accounting: one accounting per team, its approval records, income lines (team sub-orders);
-- the team's approval state and the currency of costs; product-director roles; menu
-- 单号：SeqNoTC 单团核算（TC…），SeqNoGD 团子订单（GD…）
create sequence if not exists SeqNoTC start with 1;
create sequence if not exists SeqNoGD start with 1;

create table if not exists TeamCheck (
  Id int not null auto_increment primary key,
  CheckCode varchar(50) not null unique,
  TeamNum varchar(50) not null unique,
  CreatedBy char(36) null,
  CreatedByName varchar(100) null,
  CreatedDate datetime not null
);

-- 审核记录：ApprovalStatus 改到的状态（字典 ApprovalStatus），BackReasons 见字典 BackReasons
create table if not exists TeamCheckRemarks (
  Id int not null auto_increment primary key,
  CheckCode varchar(50) null,
  TeamNum varchar(50) not null,
  ApprovalStatus int not null,
  BackReasons int null,
  Remark varchar(1000) null,
  CreatedByName varchar(100) null,
  CreatedDate datetime not null,
  key (CheckCode)
);

-- 团子订单：团的收入行，附加收入为正、扣减为负；DetailType 见字典 TeamOrderType
create table if not exists TeamGroupDetail (
  Id int not null auto_increment primary key,
  DetailCode varchar(50) not null unique,
  TeamNum varchar(50) not null,
  OrdersCode varchar(50) null,
  DetailType int not null default 0,
  DetailName varchar(200) null,
  Money decimal(18,2) not null default 0,
  Remark varchar(500) null,
  CreateDate datetime not null,
  key (TeamNum)
);

-- 团的核算审核状态（0 未提交 1 待审核 2 审核通过 3 退回 4 财务已审核）、是否代收、审核人、成团操作日期、核算已打印
alter table TeamGroup
  add column if not exists ApprovalStatus int not null default 0,
  add column if not exists IsGathering int not null default 0,
  add column if not exists CheckName varchar(100) null,
  add column if not exists ClusteringOperDate datetime null,
  add column if not exists IsPrint int not null default 0;

-- 成本的币种（字典 ResourcesCurrencyType）与汇率
alter table VtResourceCheck
  add column if not exists Currency int not null default 1,
  add column if not exists ExchangeRate decimal(18,4) not null default 1;

-- 毛利为负的核算须由线路的产品总监审核
insert into Role (RoleId, RoleName) values
('00000000-0000-0000-0010-0000000000d1', '度假系统_国内产品总监'),
('00000000-0000-0000-0010-0000000000d2', '度假系统_国外短线产品总监'),
('00000000-0000-0000-0010-0000000000d3', '度假系统_国外长线产品总监');

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0010-000000000011', '单团核算（OP）', '/TeamCheck/SerachTeamCheck?isRole=1', 1011),
('00000000-0000-0000-0010-000000000012', '单团核算审核（产品经理）', '/TeamCheck/SerachTeamCheck?isRole=0', 1012),
('00000000-0000-0000-0010-000000000013', '单团核算（财务）', '/TeamCheck/SerachTeamCheckByFinance?isRole=0', 1013),
('00000000-0000-0000-0010-000000000014', '外购单团核算', '/TeamCheck/SerachTeamCheckWai', 1014);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0010-000000000011' and '00000000-0000-0000-0010-000000000019';
