-- Confirmation of receipt batches (SinglePayIn, SinglePayIns, SinglePayment) on db/61's tables.
-- VtPayIn.PayInState (ContributionsStatus): 3 未提交 0 待确认单据 2 待确认收款 1 已确认收款
-- VtOrdersPayIn.State: 0 待确认 1 单据已确认 2 已收款 3 单据退回
alter table VtOrdersPayIn add column if not exists State int not null default 0;
