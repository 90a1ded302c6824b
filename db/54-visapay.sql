-- Visa payment: visa costs of a team (VtResourceCheck with ResourcesType 5) and their payment requests
-- (VtResourceBalance, FundType 2 签证请款); menu
insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0010-000000000041', '签证请款', '/VisaPay/SeachVisa', 1041),
('00000000-0000-0000-0010-000000000042', '签证付款', '/VisaPay/ViewPage', 1042);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0010-000000000041' and '00000000-0000-0000-0010-000000000049';
