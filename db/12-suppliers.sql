-- Suppliers, supplier contacts, contracts, operation history
create sequence CrmSupplierSeq start with 1;
create sequence CrmSupplierLinkManSeq start with 1;
create sequence CommContractSeq start with 1;

create table CrmSupplier (
  SupplierCode varchar(50) not null primary key,
  SupplierName varchar(200) not null,
  SupplierType int not null default 0,
  Phone varchar(50) null,
  Fax varchar(50) null,
  Address varchar(500) null,
  IsAvlid int not null default 2,
  CreateBy char(36) null,
  CreateDate datetime not null
);

create table CrmSupplierLinkMan (
  SupplierLinkManCode varchar(50) not null primary key,
  SupplierCode varchar(50) not null,
  LinkManName varchar(100) null,
  LinkManType int not null default 0,
  Phone varchar(50) null,
  Mobile varchar(50) null,
  Email varchar(100) null,
  IsAvlid int not null default 0,
  CreateBy char(36) null,
  CreateDate datetime not null,
  key (SupplierCode)
);

-- ContractType 1 供应商合同（DistributorsCode = CrmSupplier.SupplierCode），2 客户合同（客户编号）
create table CommContract (
  ContractCode varchar(50) not null primary key,
  ContractName varchar(200) not null,
  DistributorsCode varchar(50) not null,
  ContractType int not null,
  RecType int not null default 0,
  Currency int not null default 0,
  StartDate datetime not null,
  EndDate datetime not null,
  ContractPath varchar(500) null,
  State int not null default 0,
  CreateDate datetime not null,
  key (DistributorsCode)
);

create table HotInformationOperateHistory (
  Id int not null auto_increment primary key,
  InformationCode varchar(50) not null,
  Type int not null,
  Pstate int not null default 0,
  Remarks varchar(1000) null,
  CreateDate datetime not null,
  key (InformationCode, Type)
);

-- 资源（Supplier = CrmSupplier.SupplierCode）；IsFixed 1 固定 2 非固定；IsValid 2 启用 3 禁用
create table if not exists HotResources (
  ResourcesId int not null auto_increment primary key,
  ResourcesCode varchar(50) not null unique,
  ResourcesName varchar(200) null,
  Supplier varchar(50) null,
  ResourcesType int not null default 0,
  IsFixed int not null default 2,
  CurrencyType int not null default 0,
  Exchange_rate decimal(18,4) not null default 1,
  ReservePrice decimal(18,2) not null default 0,
  ChildrenPrice decimal(18,2) null,
  OldManPrice decimal(18,2) null,
  Deposit decimal(18,2) null,
  IsValid int not null default 2,
  CreateBy char(36) null,
  CreateDate datetime not null default current_timestamp,
  key (Supplier)
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0005-000000000001', '供应商管理', '/CrmSupplier/InitSupplier', 510),
('00000000-0000-0000-0005-000000000002', '供应商联系人', '/CrmSupplierLinkMan/SupplierLinkMan', 520),
('00000000-0000-0000-0005-000000000003', '供应商合同', '/Contract/Contract?type=1', 530),
('00000000-0000-0000-0005-000000000004', '客户合同', '/Contract/Contract?type=2', 540);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0005-000000000001'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0005-000000000002'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0005-000000000003'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0005-000000000004');
