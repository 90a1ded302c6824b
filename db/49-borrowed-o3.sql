create table VtResourceCheck (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  IsCancel int not null default 0,
  key (OrdersCode)
);
