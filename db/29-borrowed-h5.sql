-- 产品：推荐板块、主题和打包产品只读取这几列
create table if not exists HotInformation (
  InformationCode varchar(50) not null primary key,
  InformationName varchar(200) null,
  Departcity varchar(50) null
);
