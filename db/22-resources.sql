-- Resources (table HotResources in 12-suppliers.sql) and tour leaders
create sequence HotResourcesSeq start with 1;
create sequence HotLeaderSeq start with 1;

-- Sex 0 男 1 女；IsValid 见字典 IsValid
create table HotLeader (
  Id int not null auto_increment primary key,
  LeaderCode varchar(50) not null unique,
  Name varchar(100) not null,
  Sex int not null default 0,
  JobNumber varchar(50) null,
  IdCard varchar(50) null,
  Phone varchar(50) null,
  IsValid int not null default 1,
  CreateDate datetime not null,
  key (JobNumber),
  key (IdCard)
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0006-000000000021', '资源管理', '/Resource/RefreshSearch', 621),
('00000000-0000-0000-0006-000000000022', '领队管理', '/Leader/RefreshSearch', 622);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000021'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000022');
