-- Invoices of orders and add-on products: invoice lines, issued invoices and their lines; add-on product columns,
-- departments; menu
create sequence if not exists SeqNo11 start with 1;
create sequence if not exists SeqNoFJ start with 1;

-- 开票明细：DetaiCode 为明细编号（DBTools.GetSeqNo）
alter table VtInvoiceDetail
  add column if not exists DetaiCode varchar(50) null,
  add column if not exists DetailTitle varchar(200) null,
  add column if not exists DetailItem varchar(200) null,
  add column if not exists Amount decimal(18,2) not null default 0,
  add key (DetaiCode);

-- 开出的发票
alter table VtInvoice
  add column if not exists InvoiceCode varchar(50) null,
  add column if not exists InvoiceDate datetime null,
  add column if not exists SumMoney decimal(18,2) not null default 0,
  add column if not exists CreateBy char(36) null;

-- 发票与开票明细：Isopenbill 1 已开票
create table VtFakturierung (
  Id int not null auto_increment primary key,
  InvoiceCode varchar(50) not null,
  DetailCode varchar(50) not null,
  Isopenbill int not null default 0,
  key (DetailCode)
);

-- 增值订单的收退款：ExpenditureType 为费用类型（11 取消订单）
alter table VtProceedsRefund
  add column if not exists ExpenditureType int not null default 0,
  add column if not exists ReceiveRefundSum decimal(18,2) null;

-- 附加产品：XmlKey 为类别（AdditionalProductType），TramState 是否组合跳票（IsGroup）
alter table SubOrdersDetail
  add column if not exists TramState int not null default 0;

create table Department (
  DepartmentCode varchar(50) not null primary key,
  DepartmentName varchar(100) not null
);

insert into Department (DepartmentCode, DepartmentName) values
('BM01', '国内部'), ('BM02', '出境部'), ('BM03', '签证部'), ('BM04', '票务部');

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0008-000000000031', '订单发票', '/B2CInvoice/InvoiceIndex', 831),
('00000000-0000-0000-0008-000000000032', '附加产品', '/SubOrders/SubOrderIndex', 832),
('00000000-0000-0000-0008-000000000033', '附加产品统计', '/SubOrders/SubOrderCountIndex?type=0', 833);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0008-000000000031'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0008-000000000032'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0008-000000000033');
