-- OP desk (refund approval) and hot orders

alter table VtRequestRefund add column if not exists ProcedureFee decimal(18,2) null;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0008-000000000021', 'OP订单管理', '/OP/OPOrderIndex', 821),
('00000000-0000-0000-0008-000000000022', '热卖订单查询', '/HotOrder/SearchOrder', 822),
('00000000-0000-0000-0008-000000000023', '热卖订单列表', '/HotOrder/OrderList?PagedIndex=1', 823);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0008-000000000021' and '00000000-0000-0000-0008-000000000029';
