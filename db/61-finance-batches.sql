-- Receipt batches (收款单/进账单): a batch VtPayIn gathers receipts and refunds of VtProceedsRefund as lines VtOrdersPayIn.
-- PayInType: 1 同业收款单 (PayIn) 2 直客款 (DirectMoneyPayIn, DirectMoneyPayIns) 3 直客单 (DirectSinglePayIn) 4 同业款 (IndustryMoneyPayIn, IndustryMoneyPayIns)
-- PayInState: ContributionsStatus (3 未提交 0 待确认单据 2 待确认收款 1 已确认收款, db/62)
create table if not exists VtPayIn (
  Id int not null auto_increment primary key,
  PayInCode varchar(50) not null unique,
  PayInType int not null,
  PayInState int not null default 0,
  Total decimal(18,2) not null default 0,
  CreateName varchar(100) null,
  CreateDate datetime not null,
  PayDate datetime null,
  key (PayInType, PayInState)
);

-- ReceiveRefundSum 实收（退款为负），jiakuan 加款，AddSum 合计；一笔收退款只进一张收款单
create table if not exists VtOrdersPayIn (
  Id bigint not null auto_increment primary key,
  PayInCode varchar(50) not null,
  ProceedsRefundCode varchar(50) not null unique,
  OrdersCode varchar(50) not null,
  ReceiveRefundSum decimal(18,2) null,
  jiakuan decimal(18,2) null,
  AddSum decimal(18,2) null,
  Remark varchar(500) null,
  key (PayInCode)
);

-- Batch codes: DBTools.GetSeqNo("PI")
create sequence if not exists SeqNoPI start with 1;

insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0011-000000000021', '同业收款单', '/PayIn/SearchPayIn', 1121),
('00000000-0000-0000-0011-000000000022', '直客款收款单', '/DirectMoneyPayIn/SearchPayIn', 1122),
('00000000-0000-0000-0011-000000000023', '直客单收款单', '/DirectSinglePayIn/SearchPayIn', 1123),
('00000000-0000-0000-0011-000000000024', '同业款收款单', '/IndustryMoneyPayIn/SearchPayIn', 1124),
('00000000-0000-0000-0011-000000000025', '直客款进账单', '/DirectMoneyPayIns/SearchPayIn', 1125),
('00000000-0000-0000-0011-000000000026', '同业款进账单', '/IndustryMoneyPayIns/SearchPayIn', 1126);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0011-000000000021' and '00000000-0000-0000-0011-000000000039';
