-- Order desks: B2C resource, B2C sign and big-customer desks (deposit, leave date on price lines, received sums,
-- refund fee, resource checks of an order); menu

alter table VtOrders add column if not exists FrontMoney decimal(18,2) not null default 0;

-- 明细的出发日期随订单写入
alter table VtOrdersDetail add column if not exists LeaveDate date null;
create trigger VtOrdersDetailLeaveDate before insert on VtOrdersDetail for each row
  set new.LeaveDate = ifnull(new.LeaveDate, (select LeaveDate from VtOrders where OrdersCode = new.OrdersCode));

alter table VtProceedsRefund add column if not exists ReceiveRefundSum decimal(18,2) null default 0;
alter table VtRequestRefund add column if not exists ProcedureFee decimal(18,2) null default 0;


insert into SysFunction (FunctionId, Name, Url, SortNo) values
('00000000-0000-0000-0008-000000000011', 'B2C资源', '/B2CResource/ResourceIndex', 811),
('00000000-0000-0000-0008-000000000012', 'B2C签单', '/B2CSignOrder/SignOrderIndex', 812),
('00000000-0000-0000-0008-000000000013', '大客户跟单', '/Bigcustomer/OrderIndex', 813);

insert into RoleFunction (RoleId, FunctionId)
select '00000000-0000-0000-0000-0000000000f1', FunctionId from SysFunction where FunctionId between '00000000-0000-0000-0008-000000000011' and '00000000-0000-0000-0008-000000000019';

-- 产品某渠道类型（字典 ChannelsType）的最晚付款期限：资源确认后若干工作日（TeamOPManagerService.GetFinalPayTime）
create table if not exists HotFinalPayTime (
  Id int not null auto_increment primary key,
  InformationCode varchar(50) not null,
  ChannelsType int not null,
  PayTimeLimit int null,
  key (InformationCode)
);
