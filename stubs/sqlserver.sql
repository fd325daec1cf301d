-- Stand-in for SQL Server: gives PostgreSQL what the library's SQL Server SQL needs.
-- ISNULL(a, b): a, or b where a is null.
create or replace function isnull(anyelement, anyelement) returns anyelement
    as 'select coalesce($1, $2)' language sql immutable;
-- string + string: joins the two.
create operator + (leftarg = text, rightarg = text, function = textcat);
