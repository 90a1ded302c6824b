-- 产品某渠道类型（字典 ChannelsType）的最晚付款期限：资源确认后若干工作日（TeamOPManagerService.GetFinalPayTime）
create table if not exists HotFinalPayTime (
  Id int not null auto_increment primary key,
  InformationCode varchar(50) not null,
  ChannelsType int not null,
  PayTimeLimit int null,
  key (InformationCode)
);
