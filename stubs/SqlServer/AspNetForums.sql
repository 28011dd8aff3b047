-- Sample database AspNetForums for the SQL Server stand-in (development and tests only, not
-- product data). Run on SQLite at the stand-in's start.
create table forums (ForumID integer primary key, Name text not null, Category text, Moderated integer);
create table users (UserID integer primary key, UserName text not null, Email text, Country text, Karma real);
create table posts (PostID integer primary key, ForumID integer, UserID integer, Subject text,
	ParentID integer, Views integer, Replies integer, Rating real);

insert into forums values (1, 'General', 'Community', 0);
insert into forums values (2, 'Setup', 'Support', 1);
insert into forums values (3, 'Reports', 'Support', 1);

insert into users values (1, 'alice', 'alice@example.com', 'CN', 12.5);
insert into users values (2, 'bob', null, 'US', 3.0);
insert into users values (3, 'chen', 'chen@example.com', 'CN', 7.25);
insert into users values (4, 'dora', null, 'DE', null);

insert into posts values (1, 1, 1, 'Welcome', null, 120, 3, 4.5);
insert into posts values (2, 1, 2, 'Re: Welcome', 1, 40, 0, 3.0);
insert into posts values (3, 2, 3, 'Install fails', null, 75, 2, null);
insert into posts values (4, 2, 1, 'Re: Install fails', 3, 30, 0, 4.0);
insert into posts values (5, 3, 3, 'Printing a report', null, 210, 1, 5.0);
insert into posts values (6, 3, 4, 'Re: Printing a report', 5, 15, 0, 2.5);

-- SQL Server's catalog as MainForm queries it: user tables have type 'U' (compared without case).
create view sysobjects as
	select m.rowid as id, m.name as name,
		(case m.type when 'table' then 'U' else 'V' end) collate nocase as type
	from sqlite_master m where m.type in ('table', 'view') and m.name not like 'sqlite%';
create view syscolumns as
	select p.name as name, m.rowid as id
	from sqlite_master m, pragma_table_info(m.name) p where m.type = 'table';
