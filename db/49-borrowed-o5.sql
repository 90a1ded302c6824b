-- Borrowed from the tour-group area: team operation records (cost deletions write one)
create table if not exists TeamOperateRecord (
  Id int not null auto_increment primary key,
  TeamNum varchar(50) null,
  OpState int not null,
  OperatorContent varchar(1000) null,
  OperatorId char(36) null,
  OperateDate datetime not null,
  key (TeamNum)
);
