-- Customers (同业 / 大客户 / 门店), their organisations, card numbers; seed organisations, sales staff, audit roles, menu
create table Organ (
  OrganId char(36) not null primary key,
  ParentId char(36) null,
  OrganNum varchar(12) not null unique,
  OrganName varchar(200) not null,
  LinkMan char(36) null,
  CreatedBy char(36) null
);

create table CrmDistributors (
  DistributorsId int not null auto_increment primary key,
  DistributorsCode varchar(20) null unique,
  OrganId char(36) not null,
  ParentId char(36) null,
  Name varchar(200) not null,
  Channel int not null,
  Nature int null,
  IndustryNature int null,
  ClientSource int null,
  PayType int null,
  ChargerName varchar(100) null,
  Phone varchar(50) null,
  Address varchar(300) null,
  State int not null default 1,
  AuditRemark varchar(500) null,
  IsAvlid int not null default 2,
  Blacklist int not null default 1,
  ContractPath varchar(500) null,
  CreateBy char(36) null,
  CreateDate datetime not null,
  key (Channel),
  key (ParentId)
);

create table CrmHeavyBuyerNum (
  HeavyBuyerNumId int not null auto_increment primary key,
  SourceCode varchar(200) not null,
  CardNum varchar(16) not null,
  CreateDate datetime not null
);

-- 各渠道的根机构（控制器中写定的 Id）与销售部门
insert into Organ (OrganId, ParentId, OrganNum, OrganName) values
('d4bec404-c10a-4422-8389-3833eb9cca28', null, '001000000000', '度假同业客户'),
('e057f13b-0935-49a6-bc84-6a39777a8571', null, '002000000000', '度假大客户'),
('035e1ee1-0ead-4ed0-b399-bafcbafe2288', null, '003000000000', '门店'),
('00000000-0000-0000-0003-0000000000c1', null, '901000000000', '同业销售部'),
('00000000-0000-0000-0003-0000000000c2', null, '902000000000', '大客户销售部');

-- 销售经理（控制器中写定的 EmployeeId）与销售员，密码 admin123
insert into Employee (EmployeeId, LoginId, Code, Name, Logincode, Password, OrganId) values
('79da2c8f-10a6-4620-8f4c-42b0d2da2d95', '00000000-0000-0000-0003-0000000000b1', 'E3001', '同业销售经理', 'tysales', 'EeBPLbA8aYKYvW6YduemCQ==', '00000000-0000-0000-0003-0000000000c1'),
('00000000-0000-0000-0003-0000000000e2', '00000000-0000-0000-0003-0000000000b2', 'E3002', '同业销售员', 'tyseller', 'EeBPLbA8aYKYvW6YduemCQ==', '00000000-0000-0000-0003-0000000000c1'),
('24589740-fa85-4a43-ac83-159d08fa4afd', '00000000-0000-0000-0003-0000000000b3', 'E3003', '大客户销售经理', 'dkhsales', 'EeBPLbA8aYKYvW6YduemCQ==', '00000000-0000-0000-0003-0000000000c2'),
('00000000-0000-0000-0003-0000000000e4', '00000000-0000-0000-0003-0000000000b4', 'E3004', '大客户销售员', 'dkhseller', 'EeBPLbA8aYKYvW6YduemCQ==', '00000000-0000-0000-0003-0000000000c2');

-- 机构审核角色，授予管理员
insert into Role (RoleId, RoleName) values
('00000000-0000-0000-0003-0000000000f1', '度假系统_同业机构审核'),
('00000000-0000-0000-0003-0000000000f2', '度假系统_大客户机构审核'),
('00000000-0000-0000-0003-0000000000f3', '度假系统_门店机构审核');

insert into EmployeeRole (EmployeeId, RoleId) values
('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0003-0000000000f1'),
('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0003-0000000000f2'),
('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0003-0000000000f3');

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0003-000000000001', '同业客户', '/Distributors/Distributors', 301),
('00000000-0000-0000-0003-000000000002', '大客户管理', '/BigCustomerManage/BigCustomer', 302),
('00000000-0000-0000-0003-000000000003', '门店管理', '/ShopManage/Shop', 303),
('00000000-0000-0000-0003-000000000004', '大客户（同业查询）', '/HeavyBuyer/InitHeavyBuyer', 304),
('00000000-0000-0000-0003-000000000005', '全部渠道客户', '/Distributors/InitDistributorInfo', 305);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId like '00000000-0000-0000-0003-%';
