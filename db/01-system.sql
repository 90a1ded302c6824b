-- Staff, roles and menu functions (read by the sign-in stand-in in stubs/BELTETRAProxy.cs)
create table Employee (
  EmployeeId char(36) not null primary key,
  LoginId char(36) not null unique,
  Code varchar(50) not null,
  Name varchar(100) not null,
  Logincode varchar(50) not null unique,
  Password varchar(200) not null,
  OrganId char(36) null
);

create table Role (
  RoleId char(36) not null primary key,
  RoleName varchar(100) not null
);

create table EmployeeRole (
  EmployeeId char(36) not null,
  RoleId char(36) not null,
  primary key (EmployeeId, RoleId)
);

create table SysFunction (
  FunctionId char(36) not null primary key,
  Name varchar(100) not null,
  Url varchar(200) null,
  SortNo int not null default 0,
  -- 0：只作权限判断的功能，不出现在菜单
  IsMenu tinyint(1) not null default 1
);

create table RoleFunction (
  RoleId char(36) not null,
  FunctionId char(36) not null,
  primary key (RoleId, FunctionId)
);

-- 系统管理员 admin / admin123 (password stored encrypted)
insert into Employee (EmployeeId, LoginId, Code, Name, Logincode, Password) values
('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0000-0000000000a1', 'E0001', '系统管理员', 'admin', 'EeBPLbA8aYKYvW6YduemCQ==');

insert into Role (RoleId, RoleName) values
('00000000-0000-0000-0000-0000000000f1', '度假系统_管理员');

insert into EmployeeRole (EmployeeId, RoleId) values
('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0000-0000000000f1');

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0001-000000000001', '修改密码', '/User/ModifyPassword', 10),
('00000000-0000-0000-0001-000000000002', '坐席状态', '/Home/CallCenterAgentList', 20),
('00000000-0000-0000-0001-000000000003', 'IP分机号', '/CCIPSubNumber/GetPageList', 30);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction;
