-- Stand-in for SQL Server's built-ins, not SQL Server itself: PostgreSQL stands in for SQL Server here (see
-- SqlConnection.cs), and these give it the ones that the project's SQL text uses: NEWID(), RAND() and + on text.
CREATE FUNCTION newid() RETURNS uuid LANGUAGE sql AS 'SELECT gen_random_uuid()';
CREATE FUNCTION rand() RETURNS double precision LANGUAGE sql AS 'SELECT random()';
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
