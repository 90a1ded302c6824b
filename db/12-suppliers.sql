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

-- 资源：供应商详细页的“相关资源”只读取这几列
create table if not exists HotResources (
  ResourcesCode varchar(50) not null primary key,
  ResourcesName varchar(200) null,
  Supplier varchar(50) null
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
