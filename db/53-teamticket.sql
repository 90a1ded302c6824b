-- Air tickets: the ticket name list's passport validity, the team's ground handler record; menu
alter table VtOrdersTraveller add column if not exists Validity date null;
alter table TeamLeader add column if not exists Validity date null;

-- 团的地接信息：每团一条，备注与航班号
create table if not exists TourService (
  Id int not null auto_increment primary key,
  TeamNum varchar(50) not null unique,
  Remark varchar(1000) null,
  FilgthNumber varchar(100) null,
  CreatedBy char(36) null,
  CreatedDate datetime not null
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0010-000000000031', '机票请款', '/TeamTicket/SerachResourceBalance', 1031),
('00000000-0000-0000-0010-000000000032', '机票名单', '/TeamTicket/SerachTravel?isChina=1', 1032),
('00000000-0000-0000-0010-000000000033', '出行人名单报表', '/TeamTicket/ModifyTraveller?visaType=1', 1033);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0010-000000000031' and '00000000-0000-0000-0010-000000000039';
