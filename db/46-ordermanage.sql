-- Order-manage page, B2B sign-bill / resource-check / merchandiser desks, shop sign-bill desk

-- Receipts carry the sign desk's fields beside ProceedsType / Money.
alter table VtProceedsRefund
  add column if not exists ProceedsRefundCode varchar(50) null,
  add column if not exists OrdersDetailCode varchar(50) null,
  add column if not exists OpType int not null default 1,
  add column if not exists ChargerId char(36) null,
  add column if not exists ChargerName varchar(100) null,
  add column if not exists Type int null,
  add column if not exists ProceedsChannel int not null default 0,
  add column if not exists IsPay int not null default 0,
  add column if not exists IsReceive int not null default 0,
  add column if not exists ReceiveRefundSum decimal(18,2) null,
  add column if not exists ProceedsRefundDate datetime null,
  add column if not exists AddSum decimal(18,2) null,
  add column if not exists ProceedsRefundType int null;

alter table VtOrdersRecord add column if not exists OperateIp varchar(50) null;
alter table VtOrdersGet add column if not exists OrdersGetName varchar(100) null;
alter table VtOrdersDetail add column if not exists OrderDetailCode varchar(50) null;

-- Receipt numbers: DBTools.GetSeqNo("11")
create sequence if not exists SeqNo11 start with 1;

-- 成团通知书 files (OrdersCode or TeamNum), FilePath under vacationPictureUrl
create table if not exists TeamInGroupNotice (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) null,
  TeamNum varchar(50) null,
  FilePath varchar(500) null,
  key (OrdersCode)
);

-- Roles the desks record when they claim an order
insert into Role (RoleId, RoleName) values
('FE64ED99-9740-4D5E-A4A0-CBD1ABF1BE78', '度假系统_同业签单专员'),
('CCF6E586-55E5-4C45-924A-202A57969865', '度假系统_同业资源专员'),
('5D0C2A3B-8E7F-4A61-9B2C-0F1E2D3C4B5A', '度假系统_同业跟单专员')
on duplicate key update RoleName = RoleName;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0009-000000000021', '同业跟单查询', '/Merchandiser/InitOrdersQuery', 921),
('00000000-0000-0000-0009-000000000022', '同业资源复核', '/ResourceCheck/InitOrdersQuery', 922),
('00000000-0000-0000-0009-000000000023', '同业签单查询', '/B2BSignBillQuery/InitPage', 923),
('00000000-0000-0000-0009-000000000024', '门店签单查询', '/ShopOrderSignQuery/InitPage', 924),
('00000000-0000-0000-0009-000000000025', '我的客户订单', '/SellersOrders/QueryMyOrders', 925);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0009-000000000021'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0009-000000000022'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0009-000000000023'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0009-000000000024'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0009-000000000025');
