-- Products: base info, pictures, day-by-day travel, remarks, personalised tags; menu
create sequence HotInformationSeq start with 1;
create sequence HotTravelSeq start with 1;

-- State（字典 HotInfoState）：1 新建，12 待审核，2 审核通过，3 审核未通过，5 已上线，6 已下线
create table HotInformation (
  InformationId int not null auto_increment primary key,
  InformationCode varchar(50) not null unique,
  InformationName varchar(200) not null,
  Type int not null default 0,
  ProductType int not null default 0,
  Departcity varchar(50) null,
  Schedule varchar(50) null,
  PaymentType int not null default 0,
  TopicsTags varchar(100) null,
  Department varchar(50) null,
  Urgency int null,
  RecommendLevel int null,
  IsHot tinyint(1) not null default 0,
  IsSpecials tinyint(1) not null default 0,
  TravelDays int not null default 0,
  Features text null,
  VideoPath varchar(500) null,
  State int not null default 1,
  IsHandled int not null default 0,
  Attention int not null default 0,
  WarningEmail varchar(200) null,
  CreateByName varchar(100) null,
  CreateDate datetime not null default current_timestamp,
  key (InformationName)
);

create table HotPicture (
  PictureId int not null auto_increment primary key,
  InofrmationNum varchar(50) not null,
  PictureName varchar(200) null,
  PircturePath varchar(500) not null,
  Type int not null default 0,
  CreateDate datetime not null,
  key (InofrmationNum)
);

create table HotTravel (
  TravelCode varchar(50) not null primary key,
  InformationNum varchar(50) not null,
  Days int not null,
  Title varchar(200) null,
  Content text null,
  key (InformationNum, Days)
);

-- RemarksType 1 审核不通过，2 下线
create table HotInformationRemarks (
  RemarksId int not null auto_increment primary key,
  InformationCode varchar(50) not null,
  RemarksType int not null,
  Remarks text null,
  CreateDate datetime not null,
  key (InformationCode)
);

create table HotInformationMotif (
  MotifId int not null auto_increment primary key,
  TagName varchar(100) not null
);

insert into HotInformationMotif (TagName) values ('亲子游'), ('蜜月游'), ('海岛游'), ('美食之旅');

-- 产品管理、新增产品；审核、上下线的权限
insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0006-000000000001', '产品管理', '/ProductManagement/ProductManagement', 601),
('00000000-0000-0000-0006-000000000002', '新增产品', '/Product/AddProduct', 602),
('00000000-0000-0000-0006-000000000003', '产品审核通过', '/ProductManagement/AuditProduct', 603),
('00000000-0000-0000-0006-000000000004', '产品审核不通过', '/ProductManagement/TestProduct', 604),
('00000000-0000-0000-0006-000000000005', '产品上线', '/ProductManagement/SetProductOnLine', 605),
('00000000-0000-0000-0006-000000000006', '产品下线', '/ProductManagement/SetProductDownLine', 606);
update SysFunction set IsMenu = 0 where FunctionId between '00000000-0000-0000-0006-000000000003' and '00000000-0000-0000-0006-000000000006';

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId like '00000000-0000-0000-0006-%';
