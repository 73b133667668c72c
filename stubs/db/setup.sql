-- Setup keys (NewSetup) the service reads, in their plainest working form:
-- "Parametry usługi/Perspectiv/Refundacja promocji/{Url, Cron, Liczba wątków importera}" for the
-- promotion-refund import (CentralaService.PromotionRefundations). Url points at the refund stand-in
-- (stubs/Peers): psql variable refunds_url.
-- nTyp: 2 numeric, 3 string. Loaded by create.sh (REFUNDS_URL sets the Url); does nothing when the keys exist.

select set_config('centrala.refunds_url', :'refunds_url', false) \g /dev/null
do $$ begin
  if exists (select 1 from newsetup where snazwa = 'Refundacja promocji') then return; end if;
  with service as (
    insert into newsetup values (nextval('autoinc'), 0, 'Parametry usługi', null, 0) returning lsetupref),
  perspectiv as (
    insert into newsetup select nextval('autoinc'), lsetupref, 'Perspectiv', null, 0 from service returning lsetupref),
  refunds as (
    insert into newsetup select nextval('autoinc'), lsetupref, 'Refundacja promocji', null, 0 from perspectiv returning lsetupref)
  insert into newsetup
  select nextval('autoinc'), refunds.lsetupref, key.name, key.value, key.type
  from refunds, (values ('Url', current_setting('centrala.refunds_url'), 3),
                        ('Cron', '0 0/5 * * * ?', 3),
                        ('Liczba wątków importera', '2', 2)) as key(name, value, type);
end $$;
