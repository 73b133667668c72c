-- Stand-in for the Oracle database of the Centrala system (not available here): the PostgreSQL tables,
-- sequences and objects that the project's mappings and queries use and that no upgrade creates.
-- Names are unquoted, so they fold to lower case as the unquoted names NHibernate emits do.
-- Oracle NUMBER ids -> bigint, Borland day numbers (BorlandDateTimeType) -> double precision, bools -> boolean.
-- Idempotent: safe to load again into the same database.
set client_min_messages = warning;

create sequence if not exists autoinc;
create sequence if not exists promotion_refundation_seq;
create sequence if not exists hibernate_sequence;      -- NHibernate's PostgreSQL native id generator

-- Current local time as a Borland/OLE day number (days since 1899-12-30, time as fraction), like Oracle's
-- borlandsysdate; numeric, as an Oracle NUMBER.
create or replace function borlandsysdate() returns numeric language sql volatile as $$
  select round(extract(epoch from localtimestamp) / 86400 + 25569, 10)
$$;

-- Oracle's one-row table; also gives "select borlandsysdate from dual" without parentheses.
create or replace view dual as select 'X'::varchar(1) as dummy, borlandsysdate() as borlandsysdate;

create table if not exists uzytk (
  luzytkref bigint primary key,
  guid varchar(38),
  slogin varchar(100),
  nuzytknr integer,
  simie varchar(100),
  snazwisko varchar(100),
  spass varchar(200),
  llokalizacjaref bigint
);

create table if not exists firma (
  lfirmaref bigint primary key,
  creatorid bigint references uzytk,
  luzytkref bigint references uzytk,
  bytypfirmy integer,
  inrfirmy integer,
  guid varchar(38),
  snazwa varchar(255),
  skrnazwa varchar(100),
  simie varchar(100),
  snazwisko varchar(100),
  lcentralaref bigint references firma,
  byjednostkamacierzysta boolean not null default false,
  seuronipprefix varchar(10),
  snip varchar(30),
  country_code varchar(10),
  skod varchar(20),
  smiasto varchar(100),
  sulica varchar(255),
  czasmod timestamp,
  creationtime timestamp,
  sbank varchar(255),
  skonto varchar(100),
  ndniterminuplatn integer
);

create table if not exists dicjm (
  ncode integer primary key,
  svalue varchar(50),
  perspectiv_name varchar(50)
);

create table if not exists dicvat (
  ncode integer primary key,
  dvalue numeric(5,2),
  svalue varchar(50)
);

create table if not exists brand (
  id bigint primary key,
  name varchar(255)
);

create table if not exists productactivitystatus (
  productactivitystatusid integer primary key,
  description varchar(255),
  archival boolean,
  deliveryblocked boolean,
  externaldeliveryblocked boolean,
  orderingblocked boolean,
  saleblocked boolean
);

create table if not exists financialtransactiontype (
  id bigint primary key,
  name varchar(255),
  guid varchar(38),
  modificationtime double precision,
  active boolean not null default true
);

create table if not exists poziomnarzutu (
  lpoziomnarzuturef bigint primary key,
  snazwa varchar(255),
  baktywny boolean not null default true,
  guid varchar(38),
  blokalny boolean not null default false,
  dnarzutdomyslny double precision
);

create table if not exists towar (
  ltowarref bigint primary key,
  snazwa varchar(255),
  sartindex varchar(50),
  skrnazwa varchar(100),
  sgrindex varchar(50),
  bycode integer,
  sinfo varchar(2000),
  bwagowy boolean,
  bytyp integer,
  dprzeliczniksprz2base numeric(15,3),
  exportmodificationtime double precision,
  czasmod double precision,
  czasutworzenia double precision,
  stockmanagement boolean not null default true,
  spkwiu varchar(50),
  export_to_perspectiv boolean not null default false,
  luzytkref bigint not null references uzytk,
  byvat integer references dicvat,
  njmbase integer references dicjm,
  njmsprz integer references dicjm,
  brandid bigint references brand,
  nstatusaktywnosci integer references productactivitystatus,
  financialtransactiontypeid bigint references financialtransactiontype,
  lpoziomnarzuturef bigint not null references poziomnarzutu
);
create index if not exists towar_sartindex_idx on towar (sartindex);

create table if not exists jmiar (
  ljmref bigint primary key,
  dprzelicznikjm2base numeric(15,3),
  njm integer references dicjm,
  ltowarref bigint references towar
);

create table if not exists plu (
  lpluref bigint primary key,
  splu varchar(30),
  dstempelczasowy double precision,
  ltowarref bigint references towar,
  njm integer references dicjm
);

create table if not exists cechatowklasa (
  lcechatowklasaref bigint primary key,
  snazwa varchar(255)
);

create table if not exists cechatowwartosc (
  lcechatowwartoscref bigint primary key,
  swartosc varchar(255),
  dstempelczasowy double precision,
  lcechatowklasaref bigint references cechatowklasa
);

create table if not exists cechatowaru (
  ltowarref bigint not null references towar,
  lcechatowklasaref bigint not null references cechatowklasa,
  dstempelczasowy double precision,
  lcechatowwartoscref bigint references cechatowwartosc,
  primary key (ltowarref, lcechatowklasaref)
);

create table if not exists cechatowarudeleted (
  ltowarref bigint not null,
  lcechatowklasaref bigint not null,
  dstempelczasowy double precision
);

create table if not exists removedgroups (
  sgrindex varchar(50) primary key,
  modtime double precision not null
);

create table if not exists properties (
  lpropertyid bigint primary key,
  sid varchar(38) unique,
  svalue varchar(2000),
  sdescription varchar(255)
);

create table if not exists danefinsklep (
  inrsklepu integer not null,
  data double precision not null,
  sgrindex varchar(50) not null,
  primary key (inrsklepu, data, sgrindex)
);

create table if not exists promotion_refundation (
  promotion_refundation_id bigint primary key,
  product_id bigint references towar,
  store_id bigint references firma,
  promotion_guid varchar(38),
  sale_date timestamp,
  refundation_value numeric(15,2),
  modification_time timestamp,
  constraint promotionrefund_uq unique (product_id, store_id, promotion_guid, sale_date)
);

create table if not exists newsetup (
  lsetupref bigint primary key,
  lparentref bigint,
  snazwa varchar(255),
  swartosc varchar(2000),
  ntyp integer
);
create index if not exists newsetup_parent_idx on newsetup (lparentref, snazwa);

-- The Perspectiv export (CentralaService.PerspectivExport) updates these and never creates them: last export
-- times as day numbers, 0 = nothing exported yet.
insert into properties (lpropertyid, sid, svalue, sdescription) values
  (1, '{A2678BF6-04A3-4A94-9DBF-C8C3651C155E}', '0', 'Perspectiv: last export of products'),
  (2, '{0E6C9912-0FD8-455E-A9F8-BC3393D657E3}', '0', 'Perspectiv: last export of product groups'),
  (3, '{32C80A52-8490-45AB-B716-31E225E814F7}', '0', 'Perspectiv: last export of removed groups')
on conflict do nothing;
