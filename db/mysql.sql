-- The table that the MySQL connection reads (ClienteDA), in the database that UnitOfWork names.
CREATE TABLE Cliente (
    Clie_Id int AUTO_INCREMENT PRIMARY KEY,
    Clie_Nombre varchar(200) NOT NULL
);
