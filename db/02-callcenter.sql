-- Call-centre agents and IP sub-numbers
create table CCAgent (
  AgentId int not null auto_increment primary key,
  EmployeeCode varchar(50) not null,
  AgentCode varchar(50) null
);

create table CCIPSubNumber (
  IPSubNumber_Id int not null auto_increment primary key,
  IPAddress varchar(50) null,
  SubNumber varchar(50) null,
  CreatedBy char(36) null,
  CreatedDate datetime null,
  ModifiedBy char(36) null,
  ModifiedDate datetime null
);
