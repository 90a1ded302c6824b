-- Tables another desk owns, with only the columns the B2B desks read or write
create table if not exists TeamInGroupNotice (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  FilePath varchar(500) null,
  key (OrdersCode)
);

create table if not exists VtResourceCheck (
  Id int not null auto_increment primary key,
  OrdersCode varchar(50) not null,
  CheckState int not null default 0,
  CheckDate datetime null,
  key (OrdersCode)
);
