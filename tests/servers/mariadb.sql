-- The test database on the local MariaDB: the wizard's MySQL source and the SQL Server stand-in's store.
CREATE DATABASE IF NOT EXISTS bulkwizard;
CREATE USER IF NOT EXISTS 'wizard'@'localhost' IDENTIFIED BY 'wizard';
CREATE USER IF NOT EXISTS 'wizard'@'127.0.0.1' IDENTIFIED BY 'wizard';
GRANT ALL PRIVILEGES ON *.* TO 'wizard'@'localhost', 'wizard'@'127.0.0.1';
USE bulkwizard;
CREATE TABLE IF NOT EXISTS recipients (ID INT PRIMARY KEY, Name VARCHAR(50), Phone VARCHAR(20), Email VARCHAR(80));
INSERT IGNORE INTO recipients VALUES (1, 'Ann', '+31611111111', 'ann@example.org'), (2, 'Bob', '+31622222222', 'bob@example.org'), (3, 'Cees', '+31633333333', 'cees@example.org');
