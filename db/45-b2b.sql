-- B2B, B2B resource, B2B sign and shop sign desks: receipt and notice columns, menu
-- B2B desks work on OrderSource 3 (同业) and 4 (门店) orders; the OperateState numbers are the desks' (see VtOrdersService).
-- CurrencyType: CurrencyTypeEnum (1 人民币)
alter table VtProceedsRefund
  add column if not exists CurrencyType int not null default 1;

alter table TeamOutGroupNotice
  add column if not exists BalanceFilePath varchar(500) null;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0009-000000000001', '同业跟单', '/B2B/OrderIndex', 901),
('00000000-0000-0000-0009-000000000002', '同业资源操作', '/B2BResource/ResourceIndex', 902),
('00000000-0000-0000-0009-000000000003', '同业签单', '/B2BSignOrder/SignOrderIndex', 903),
('00000000-0000-0000-0009-000000000004', '门店签单', '/ShopSign/SignOrderIndex', 904);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0009-000000000001' and '00000000-0000-0000-0009-000000000019';
