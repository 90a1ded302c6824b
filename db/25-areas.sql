-- Destinations: areas, nations, provinces and destinations; tags and taxonomy
create sequence CommAreaSeq start with 1001;

-- Type 0 国外区域，10 国家（上级为区域），13 国外目的地（上级为国家）；11 国内区域，12 省份（上级为区域），14 国内目的地（上级为省份）
create table CommArea (
  Code varchar(20) not null primary key,
  AreaName varchar(100) not null,
  Type int not null,
  ParentCode varchar(20) null,
  DistrictCode varchar(20) null,
  PinYin varchar(300) null,
  key (Type, ParentCode)
);

insert into CommArea (Code, AreaName, Type, ParentCode) values
('000101', '华北', 11, null), ('000102', '东北', 11, null), ('000103', '华东', 11, null), ('000104', '华中', 11, null),
('000105', '华南', 11, null), ('000106', '西南', 11, null), ('000107', '西北', 11, null), ('000108', '港澳台', 11, null),
('000201', '北京', 12, '000101'), ('000202', '天津', 12, '000101'), ('000203', '河北', 12, '000101'), ('000204', '山西', 12, '000101'), ('000205', '内蒙古', 12, '000101'),
('000206', '辽宁', 12, '000102'), ('000207', '吉林', 12, '000102'), ('000208', '黑龙江', 12, '000102'),
('000209', '上海', 12, '000103'), ('000210', '江苏', 12, '000103'), ('000211', '浙江', 12, '000103'), ('000212', '安徽', 12, '000103'), ('000213', '福建', 12, '000103'), ('000214', '江西', 12, '000103'), ('000215', '山东', 12, '000103'),
('000216', '河南', 12, '000104'), ('000217', '湖北', 12, '000104'), ('000218', '湖南', 12, '000104'),
('000219', '广东', 12, '000105'), ('000220', '广西', 12, '000105'), ('000221', '海南', 12, '000105'),
('000222', '重庆', 12, '000106'), ('000223', '四川', 12, '000106'), ('000224', '贵州', 12, '000106'), ('000225', '云南', 12, '000106'), ('000226', '西藏', 12, '000106'),
('000227', '陕西', 12, '000107'), ('000228', '甘肃', 12, '000107'), ('000229', '青海', 12, '000107'), ('000230', '宁夏', 12, '000107'), ('000231', '新疆', 12, '000107'),
('000232', '香港', 12, '000108'), ('000233', '澳门', 12, '000108'), ('000234', '台湾', 12, '000108');

-- 标签对象：可打标签的对象种类
create table CommTermObj (
  ObjId int not null auto_increment primary key,
  ObjName varchar(100) not null,
  ObjRemark varchar(500) null
);

-- 标签分类：ParentObj 为所属标签对象，ParentId 为上级分类
create table CommTermTaxonomy (
  TaxonomyId bigint not null auto_increment primary key,
  Taxonomy varchar(50) not null unique,
  TaxonomyName varchar(100) not null,
  Description varchar(500) null,
  ParentId bigint not null default 0,
  ParentObj int not null default 0
);

create table CommTerm (
  TermId bigint not null auto_increment primary key,
  TermName varchar(100) not null,
  TermSlug varchar(500) null,
  TaxonomyId bigint not null,
  IsValid int not null default 1,
  key (TaxonomyId, TermName)
);

-- 对象与标签的关系
create table CommObjTerm (
  ObjectId varchar(50) not null,
  ParentObj int not null,
  TermId bigint not null,
  TermSeq int not null default 0,
  primary key (ObjectId, ParentObj, TermId)
);

-- 分词词库：由分词程序维护
create table CommTermWord (
  WordId int not null auto_increment primary key,
  Word varchar(100) not null,
  WordCategory varchar(50) not null
);

-- 分词任务：分词程序处理后置 IsFinish = 1
create table CommTermTask (
  TaskTag char(36) not null primary key,
  ObjTagId int not null,
  ObjectId varchar(50) not null,
  IsFinish int not null default 0,
  CreateDate datetime not null
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0006-000000000051', '目的地管理', '/CommArea/AddDestination', 651),
('00000000-0000-0000-0006-000000000052', '标签管理', '/Term/TermManage', 652),
('00000000-0000-0000-0006-000000000053', '标签分类', '/Term/TermTaxonomy', 653),
('00000000-0000-0000-0006-000000000054', '标签对象', '/Term/TermObj', 654),
('00000000-0000-0000-0006-000000000055', '分词词库', '/Term/TermWord', 655);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000051'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000052'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000053'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000054'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000055');
