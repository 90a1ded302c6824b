-- CRM members: members, their points and consultations (members register and consult on the B2C site)
create table CrmMember (
  MemCode varchar(50) not null primary key,
  DistributorsCode varchar(50) null,
  Name varchar(100) null,
  Mobile varchar(50) null,
  Email varchar(100) null,
  Address varchar(200) null,
  LevelCode varchar(10) null,
  CheckState int null,
  State int null,
  IsValid int null,
  MemSource int null,
  RegisterDate datetime null,
  Password varchar(200) null
);

create table CrmMemberIntegral (
  Id int not null auto_increment primary key,
  MemCode varchar(50) not null,
  Integral int not null,
  Remark varchar(200) null,
  CreateDate datetime not null
);

create table CrmMemberConsult (
  Id int not null auto_increment primary key,
  MemCode varchar(50) null,
  MemName varchar(100) null,
  LineType int null,
  Title varchar(200) null,
  Content text null,
  ConsultDate datetime null,
  State int null,
  RepposterContent text null,
  RepposterFilePath varchar(500) null,
  RepposterDate datetime null,
  RepposterId char(36) null,
  RepposterName varchar(100) null
);

insert into CrmMember (MemCode, DistributorsCode, Name, Mobile, Email, Address, LevelCode, CheckState, State, IsValid, MemSource, RegisterDate) values
('M000001', 'HY000001', '张晓明', '13800000001', 'zhangxm@example.com', '上海市徐汇区漕溪北路1号', '1', 1, 2, 1, 1, '2024-03-01 10:00:00'),
('M000002', 'HY000002', '李华', '13800000002', 'lihua@example.com', '上海市静安区南京西路2号', '2', 2, 1, 1, 2, '2024-03-05 14:30:00');

-- 会员的客户资料（客户表见 10-customers.sql）
insert into CrmDistributors (DistributorsCode, OrganId, Name, Channel, Nature, PayType, ChargerName, Phone, Address, State, IsAvlid, Blacklist, CreateBy, CreateDate) values
('HY000001', '00000000-0000-0000-0004-0000000000c1', '张晓明', 0, 1, 1, '张晓明', '13800000001', '上海市徐汇区漕溪北路1号', 2, 1, 1, '00000000-0000-0000-0000-0000000000a1', '2024-03-01 10:00:00'),
('HY000002', '00000000-0000-0000-0004-0000000000c2', '李华', 0, 1, 2, '李华', '13800000002', '上海市静安区南京西路2号', 2, 1, 1, '00000000-0000-0000-0000-0000000000a1', '2024-03-05 14:30:00');

insert into CrmMemberIntegral (MemCode, Integral, Remark, CreateDate) values
('M000001', 100, '注册赠送', '2024-03-01 10:00:00'),
('M000002', 100, '注册赠送', '2024-03-05 14:30:00'),
('M000002', 560, '订单消费', '2024-04-10 09:12:00'),
('M000002', -200, '积分兑换', '2024-05-02 16:40:00');

insert into CrmMemberConsult (MemCode, MemName, LineType, Title, Content, ConsultDate, State) values
('M000001', '张晓明', 1, '云南六日游出发日期', '请问五月有哪些出发日期？', '2024-04-01 09:00:00', 0),
('M000001', '张晓明', 2, '日本签证材料', '自由职业者办日本签证需要哪些材料？', '2024-04-02 09:00:00', 0),
('M000001', '张晓明', 3, '周末杭州游', '周末两日游含门票吗？', '2024-04-03 09:00:00', 0),
('M000001', '张晓明', 1, '海南亲子游', '儿童价格怎么算？', '2024-04-04 09:00:00', 0),
('M000001', '张晓明', 2, '泰国游保险', '团费是否包含旅游保险？', '2024-04-05 09:00:00', 0),
('M000001', '张晓明', 3, '苏州园林一日游', '集合地点在哪里？', '2024-04-06 09:00:00', 0),
('M000002', '李华', 1, '西藏线高原反应', '有没有随团医生？', '2024-04-07 09:00:00', 0),
('M000002', '李华', 2, '欧洲十日游', '可以单独加房吗？', '2024-04-08 09:00:00', 0),
('M000002', '李华', 3, '千岛湖自驾', '酒店可以改期吗？', '2024-04-09 09:00:00', 0),
('M000002', '李华', 1, '桂林山水', '漓江游船是几星的？', '2024-04-10 09:00:00', 0),
('M000002', '李华', 2, '马尔代夫蜜月', '能否安排水上屋？', '2024-04-11 09:00:00', 0);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0004-000000000001', '会员审核', '/CrmMember/InitAuditCrmMember', 400),
('00000000-0000-0000-0004-000000000002', '会员咨询', '/CrmMember/InitConsult', 410);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0004-000000000001'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0004-000000000002');
