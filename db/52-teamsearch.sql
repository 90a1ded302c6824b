-- Team search, product manager and group insurance: whether a team is formed, external merge note,
-- minimum group size, floating quota; menu
-- TramState 是否成团（字典 TramState）：0 未处理 1 成团 2 外拼 3 不成团
alter table TeamGroup
  add column if not exists TramState int not null default 0,
  add column if not exists Remark varchar(1000) null,
  add column if not exists MinClusteringNum int not null default 0;

-- 浮动配额：配额之外可再售的人数
alter table HotQuota add column if not exists FloatingQuota int not null default 0;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0010-000000000021', '团查询', '/TeamSearch/ModifyTeam', 1021),
('00000000-0000-0000-0010-000000000022', '团查询（产品）', '/TeamSearch/ModifyTeam?isRole=1', 1022),
('00000000-0000-0000-0010-000000000023', '团历史', '/TeamSearch/ModifyTeam?isRole=2', 1023),
('00000000-0000-0000-0010-000000000024', '出团团查询', '/TeamSearch/ModifyTeam?isRole=3', 1024),
('00000000-0000-0000-0010-000000000025', '配额查看', '/TeamSearch/ModifySearchTeam', 1025),
('00000000-0000-0000-0010-000000000026', '产品经理', '/TeamPM/QueryProduct', 1026),
('00000000-0000-0000-0010-000000000027', '团队保险', '/Insurance/QueryTeam', 1027);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0010-000000000021' and '00000000-0000-0000-0010-000000000029';
