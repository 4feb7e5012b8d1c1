-- Tables and procedures behind the SQL Server connection, in PostgreSQL's dialect, since PostgreSQL stands in for
-- SQL Server here. Each procedure is a function taking exactly the parameters its DA class sends, by name. A
-- _Seleccionar returns the rows matching every filter that is not null; a _Guardar inserts when the id is null,
-- updates that row otherwise, and hands the id back through its INOUT parameter.

CREATE TABLE "Programa" (
    "Prog_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Prog_Nombre" text NOT NULL,
    "Sist_Id" int NOT NULL
);

CREATE TABLE "Categoria" (
    "Cate_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Prog_Id" int NOT NULL REFERENCES "Programa",
    "Cate_Nombre" text NOT NULL
);

CREATE TABLE "Permiso" (
    "Perm_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Cate_Id" int NOT NULL REFERENCES "Categoria",
    "Perm_Nombre" text NOT NULL
);

CREATE TABLE "Usuario" (
    "Usua_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Usua_Usuario" text NOT NULL UNIQUE,
    "Usua_Nombre" text
);

CREATE TABLE "UsuarioPermiso" (
    "UsuaPerm_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Usua_Id" int NOT NULL REFERENCES "Usuario",
    "Perm_Id" int NOT NULL REFERENCES "Permiso"
);

-- Accion is the group of a parameter.
CREATE TABLE "Parametro" (
    "Para_Nombre" text PRIMARY KEY,
    "Para_Valor" text,
    "Accion" text
);

CREATE TABLE "Documento" (
    "Docu_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Docu_Etiqueta" text,
    "Docu_Nombre" text NOT NULL
);

CREATE TABLE "DocumentoContenido" (
    "DocuCont_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Docu_Id" int NOT NULL REFERENCES "Documento",
    "DocuCont_Contenido" bytea NOT NULL
);

CREATE TABLE "Pais" (
    "Pais_Id" int PRIMARY KEY,
    "Pais_Nombre" text NOT NULL
);

CREATE TABLE "Estado" (
    "Esta_Id" int PRIMARY KEY,
    "Pais_Id" int NOT NULL REFERENCES "Pais",
    "Esta_Nombre" text NOT NULL
);

CREATE TABLE "Ciudad" (
    "Ciud_Id" int PRIMARY KEY,
    "Esta_Id" int NOT NULL REFERENCES "Estado",
    "Ciud_Nombre" text NOT NULL
);

CREATE TABLE "Proveedor" (
    "Prov_Id" int GENERATED ALWAYS AS IDENTITY PRIMARY KEY,
    "Prov_Nombre" text NOT NULL
);

INSERT INTO "Pais" VALUES (1, 'México'), (2, 'Estados Unidos');
INSERT INTO "Estado" VALUES (1, 1, 'Jalisco'), (2, 1, 'Nuevo León'), (3, 2, 'Texas');
INSERT INTO "Ciudad" VALUES (1, 1, 'Guadalajara'), (2, 1, 'Zapopan'), (3, 2, 'Monterrey'), (4, 3, 'Houston');

-- A permission with its category and program, in one flat row.
CREATE VIEW "vwPermiso" AS
SELECT pe."Perm_Id", pe."Cate_Id", pe."Perm_Nombre", c."Cate_Nombre", p."Prog_Id", p."Prog_Nombre", p."Sist_Id"
FROM "Permiso" pe JOIN "Categoria" c ON c."Cate_Id" = pe."Cate_Id" JOIN "Programa" p ON p."Prog_Id" = c."Prog_Id";

-- A user's permission with its permission, category and program, in one flat row.
CREATE VIEW "vwUsuarioPermiso" AS
SELECT up."UsuaPerm_Id", up."Usua_Id", v.*
FROM "UsuarioPermiso" up JOIN "vwPermiso" v ON v."Perm_Id" = up."Perm_Id";

-- Autentificacion: programs belong to a system; categories, permissions and user permissions through their program.

CREATE FUNCTION usp_Autentificacion_Programa_Seleccionar("Prog_Id" int, "Sist_Id" int)
RETURNS SETOF "Programa" LANGUAGE sql AS $$
    SELECT * FROM "Programa" WHERE ($1 IS NULL OR "Prog_Id" = $1) AND "Sist_Id" = $2 ORDER BY "Prog_Id"
$$;

CREATE FUNCTION usp_Autentificacion_Programa_Guardar(INOUT "Prog_Id" int, "Prog_Nombre" text, "Sist_Id" int)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "Programa" ("Prog_Nombre", "Sist_Id") SELECT $2, $3 WHERE $1 IS NULL RETURNING "Prog_Id"),
         cambio AS (UPDATE "Programa" SET "Prog_Nombre" = $2, "Sist_Id" = $3 WHERE "Prog_Id" = $1 RETURNING "Prog_Id")
    SELECT "Prog_Id" FROM nuevo UNION ALL SELECT "Prog_Id" FROM cambio
$$;

CREATE FUNCTION usp_Autentificacion_Categoria_Seleccionar("Cate_Id" int, "Prog_Id" int, "Sist_Id" int)
RETURNS SETOF "Categoria" LANGUAGE sql AS $$
    SELECT c.* FROM "Categoria" c JOIN "Programa" p ON p."Prog_Id" = c."Prog_Id"
    WHERE ($1 IS NULL OR c."Cate_Id" = $1) AND ($2 IS NULL OR c."Prog_Id" = $2) AND p."Sist_Id" = $3
    ORDER BY c."Cate_Id"
$$;

CREATE FUNCTION usp_Autentificacion_Categoria_Guardar(INOUT "Cate_Id" int, "Prog_Id" int, "Cate_Nombre" text)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "Categoria" ("Prog_Id", "Cate_Nombre") SELECT $2, $3 WHERE $1 IS NULL RETURNING "Cate_Id"),
         cambio AS (UPDATE "Categoria" SET "Prog_Id" = $2, "Cate_Nombre" = $3 WHERE "Cate_Id" = $1 RETURNING "Cate_Id")
    SELECT "Cate_Id" FROM nuevo UNION ALL SELECT "Cate_Id" FROM cambio
$$;

CREATE FUNCTION usp_Autentificacion_Permiso_Seleccionar("Perm_Id" int, "Cate_Id" int, "Sist_Id" int)
RETURNS SETOF "vwPermiso" LANGUAGE sql AS $$
    SELECT * FROM "vwPermiso"
    WHERE ($1 IS NULL OR "Perm_Id" = $1) AND ($2 IS NULL OR "Cate_Id" = $2) AND "Sist_Id" = $3
    ORDER BY "Perm_Id"
$$;

CREATE FUNCTION usp_Autentificacion_Permiso_Guardar(INOUT "Perm_Id" int, "Cate_Id" int, "Perm_Nombre" text)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "Permiso" ("Cate_Id", "Perm_Nombre") SELECT $2, $3 WHERE $1 IS NULL RETURNING "Perm_Id"),
         cambio AS (UPDATE "Permiso" SET "Cate_Id" = $2, "Perm_Nombre" = $3 WHERE "Perm_Id" = $1 RETURNING "Perm_Id")
    SELECT "Perm_Id" FROM nuevo UNION ALL SELECT "Perm_Id" FROM cambio
$$;

CREATE FUNCTION usp_Autentificacion_Usuario_Seleccionar("Usua_Id" int, "Usua_Usuario" text)
RETURNS SETOF "Usuario" LANGUAGE sql AS $$
    SELECT * FROM "Usuario" WHERE ($1 IS NULL OR "Usua_Id" = $1) AND ($2 IS NULL OR "Usua_Usuario" = $2)
    ORDER BY "Usua_Id"
$$;

CREATE FUNCTION usp_Autentificacion_Usuario_Guardar(INOUT "Usua_Id" int, "Usua_Usuario" text, "Usua_Nombre" text)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "Usuario" ("Usua_Usuario", "Usua_Nombre") SELECT $2, $3 WHERE $1 IS NULL RETURNING "Usua_Id"),
         cambio AS (UPDATE "Usuario" SET "Usua_Usuario" = $2, "Usua_Nombre" = $3 WHERE "Usua_Id" = $1 RETURNING "Usua_Id")
    SELECT "Usua_Id" FROM nuevo UNION ALL SELECT "Usua_Id" FROM cambio
$$;

CREATE FUNCTION usp_Autentificacion_UsuarioPermiso_Seleccionar("UsuaPerm_Id" int, "Usua_Id" int, "Sist_Id" int)
RETURNS SETOF "vwUsuarioPermiso" LANGUAGE sql AS $$
    SELECT * FROM "vwUsuarioPermiso"
    WHERE ($1 IS NULL OR "UsuaPerm_Id" = $1) AND ($2 IS NULL OR "Usua_Id" = $2) AND "Sist_Id" = $3
    ORDER BY "UsuaPerm_Id"
$$;

CREATE FUNCTION usp_Autentificacion_UsuarioPermiso_Guardar(INOUT "UsuaPerm_Id" int, "Usua_Id" int, "Perm_Id" int)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "UsuarioPermiso" ("Usua_Id", "Perm_Id") SELECT $2, $3 WHERE $1 IS NULL RETURNING "UsuaPerm_Id"),
         cambio AS (UPDATE "UsuarioPermiso" SET "Usua_Id" = $2, "Perm_Id" = $3 WHERE "UsuaPerm_Id" = $1 RETURNING "UsuaPerm_Id")
    SELECT "UsuaPerm_Id" FROM nuevo UNION ALL SELECT "UsuaPerm_Id" FROM cambio
$$;

-- Configuracion

CREATE FUNCTION usp_Configuracion_Parametro_Seleccionar("Accion" text)
RETURNS SETOF "Parametro" LANGUAGE sql AS $$
    SELECT * FROM "Parametro" WHERE $1 IS NULL OR "Accion" = $1 ORDER BY "Para_Nombre"
$$;

CREATE FUNCTION usp_Configuracion_Parametro_Guardar("Para_Nombre" text, "Para_Valor" text)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO "Parametro" ("Para_Nombre", "Para_Valor") VALUES ($1, $2)
    ON CONFLICT ("Para_Nombre") DO UPDATE SET "Para_Valor" = EXCLUDED."Para_Valor"
$$;

-- Documentos

CREATE FUNCTION usp_Documentos_Documento_Seleccionar("Docu_Id" int)
RETURNS SETOF "Documento" LANGUAGE sql AS $$
    SELECT * FROM "Documento" WHERE $1 IS NULL OR "Docu_Id" = $1 ORDER BY "Docu_Id"
$$;

CREATE FUNCTION usp_Documentos_Documento_Guardar(INOUT "Docu_Id" int, "Docu_Etiqueta" text, "Docu_Nombre" text)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "Documento" ("Docu_Etiqueta", "Docu_Nombre") SELECT $2, $3 WHERE $1 IS NULL RETURNING "Docu_Id"),
         cambio AS (UPDATE "Documento" SET "Docu_Etiqueta" = $2, "Docu_Nombre" = $3 WHERE "Docu_Id" = $1 RETURNING "Docu_Id")
    SELECT "Docu_Id" FROM nuevo UNION ALL SELECT "Docu_Id" FROM cambio
$$;

CREATE FUNCTION usp_Documentos_Documento_Eliminar("Docu_Id" int)
RETURNS void LANGUAGE sql AS $$
    DELETE FROM "DocumentoContenido" WHERE "Docu_Id" = $1;
    DELETE FROM "Documento" WHERE "Docu_Id" = $1;
$$;

CREATE FUNCTION usp_Documentos_DocumentoContenido_Seleccionar("DocuCont_Id" int, "Docu_Id" int)
RETURNS SETOF "DocumentoContenido" LANGUAGE sql AS $$
    SELECT * FROM "DocumentoContenido" WHERE ($1 IS NULL OR "DocuCont_Id" = $1) AND ($2 IS NULL OR "Docu_Id" = $2)
    ORDER BY "DocuCont_Id"
$$;

CREATE FUNCTION usp_Documentos_DocumentoContenido_Guardar(INOUT "DocuCont_Id" int, "Docu_Id" int, "DocuCont_Contenido" bytea)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "DocumentoContenido" ("Docu_Id", "DocuCont_Contenido") SELECT $2, $3 WHERE $1 IS NULL RETURNING "DocuCont_Id"),
         cambio AS (UPDATE "DocumentoContenido" SET "Docu_Id" = $2, "DocuCont_Contenido" = $3 WHERE "DocuCont_Id" = $1 RETURNING "DocuCont_Id")
    SELECT "DocuCont_Id" FROM nuevo UNION ALL SELECT "DocuCont_Id" FROM cambio
$$;

-- General

CREATE FUNCTION usp_General_Pais_Seleccionar("Pais_Id" int)
RETURNS SETOF "Pais" LANGUAGE sql AS $$
    SELECT * FROM "Pais" WHERE $1 IS NULL OR "Pais_Id" = $1 ORDER BY "Pais_Id"
$$;

CREATE FUNCTION usp_General_Estado_Seleccionar("Esta_Id" int, "Pais_Id" int)
RETURNS SETOF "Estado" LANGUAGE sql AS $$
    SELECT * FROM "Estado" WHERE ($1 IS NULL OR "Esta_Id" = $1) AND ($2 IS NULL OR "Pais_Id" = $2) ORDER BY "Esta_Id"
$$;

CREATE FUNCTION usp_General_Ciudad_Seleccionar("Ciud_Id" int, "Esta_Id" int)
RETURNS SETOF "Ciudad" LANGUAGE sql AS $$
    SELECT * FROM "Ciudad" WHERE ($1 IS NULL OR "Ciud_Id" = $1) AND ($2 IS NULL OR "Esta_Id" = $2) ORDER BY "Ciud_Id"
$$;

CREATE FUNCTION usp_Finanzas_Proveedor_Seleccionar("Prov_Id" int)
RETURNS SETOF "Proveedor" LANGUAGE sql AS $$
    SELECT * FROM "Proveedor" WHERE $1 IS NULL OR "Prov_Id" = $1 ORDER BY "Prov_Id"
$$;

CREATE FUNCTION usp_Finanzas_Proveedor_Guardar(INOUT "Prov_Id" int, "Prov_Nombre" text)
LANGUAGE sql AS $$
    WITH nuevo AS (INSERT INTO "Proveedor" ("Prov_Nombre") SELECT $2 WHERE $1 IS NULL RETURNING "Prov_Id"),
         cambio AS (UPDATE "Proveedor" SET "Prov_Nombre" = $2 WHERE "Prov_Id" = $1 RETURNING "Prov_Id")
    SELECT "Prov_Id" FROM nuevo UNION ALL SELECT "Prov_Id" FROM cambio
$$;

-- An 8-character upper-case code computed from both arguments.
CREATE SCHEMA dbo;

CREATE FUNCTION dbo.GeneraCodigoActivo(uuid, double precision)
RETURNS text LANGUAGE sql AS $$
    SELECT upper(substr(md5($1::text || $2::text), 1, 8))
$$;
