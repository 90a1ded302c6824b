-- Recommendation blocks and their products, topics and the products linked to them, packaged products
create sequence HotRecommendModuleSeq start with 1;
create sequence HotTopicsSeq start with 1;
create sequence HotMergeProductSeq start with 1;

create table HotRecommendModule (
  RecommendModuleId int not null auto_increment primary key,
  RecommendModuleCode varchar(50) not null unique,
  RecommendModuleName varchar(100) not null,
  Remarks varchar(500) null,
  CreateDate datetime not null
);

-- 板块内的产品：按出发城市分别排序，LocationIndex 从 1 起连续，大者在前
create table HotProductRecommendModule (
  Id int not null auto_increment primary key,
  RecommendModuleCode varchar(50) not null,
  Departcity varchar(50) not null,
  ProductCode varchar(50) not null,
  LocationIndex int not null,
  key (RecommendModuleCode, Departcity)
);

-- IsAvlid 1 有效，0 无效
create table HotTopics (
  TopicCode varchar(50) not null primary key,
  TopicName varchar(100) not null,
  Description varchar(1000) null,
  IsAvlid int not null default 1,
  CreateBy char(36) null,
  CreateDate datetime not null
);

create table HotInformationTopics (
  Id int not null auto_increment primary key,
  TopicsCode varchar(50) not null,
  InformationCode varchar(50) not null,
  Creadeby char(36) null,
  CreateDate datetime not null,
  unique key (TopicsCode, InformationCode)
);

-- 打包产品：InformationCodes 为打包的产品编号（逗号分隔）；IsValid 1 有效，0 无效
create table HotMergeProduct (
  Id bigint not null auto_increment primary key,
  MergeProCode varchar(50) not null unique,
  MergeProName varchar(200) not null,
  Departcity varchar(50) null,
  InformationCodes varchar(1000) null,
  Description text null,
  IsValid int not null default 1,
  CreateDate datetime not null
);

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0006-000000000041', '推荐板块', '/HotRecommend/SearchHotRecommend', 641),
('00000000-0000-0000-0006-000000000042', '热门主题', '/HotTopics/HotTopic', 642),
('00000000-0000-0000-0006-000000000043', '打包产品', '/MergeProduct/SearchMergeProduct', 643);

insert into RoleFunction (RoleId, FunctionId) values
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000041'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000042'),
('00000000-0000-0000-0000-0000000000f1', '00000000-0000-0000-0006-000000000043');
