-- Orders as the call centre reads them (a member's and a distributor's past orders)
create table if not exists VtOrders (
  OrdersCode varchar(50) not null primary key,
  MemberId int null,
  DistributorCode varchar(50) null,
  ProduceName varchar(200) null,
  TotalPayable decimal(12,2) not null default 0,
  OrderState int not null default 0,
  CreateDate datetime not null
);
