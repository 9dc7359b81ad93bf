CREATE TABLE SEGUIMIENTOOPERACIONES (ID INT IDENTITY(1,1) PRIMARY KEY, Carpeta NVARCHAR(50), Cliente NVARCHAR(100), CUIT NVARCHAR(20))
GO
CREATE TABLE Importadores_Domicilio (ID INT IDENTITY(1,1) PRIMARY KEY, domicilio NVARCHAR(200), cuit NVARCHAR(20), CP NVARCHAR(10), Localidad NVARCHAR(100))
GO
CREATE TABLE EmpresasDeTransporte (ID INT IDENTITY(1,1) PRIMARY KEY, nombre NVARCHAR(100), cuit NVARCHAR(20))
GO
CREATE PROCEDURE AltaDeEmpresas @nombre NVARCHAR(100), @cuit NVARCHAR(20) AS
INSERT INTO EmpresasDeTransporte (nombre, cuit) VALUES (@nombre, @cuit)
GO
CREATE PROCEDURE ModifEmpresaTransporte @ID INT, @nombre NVARCHAR(100), @cuit NVARCHAR(20) AS
UPDATE EmpresasDeTransporte SET nombre = @nombre, cuit = @cuit WHERE ID = @ID
GO
CREATE PROCEDURE BajaEmpresaDeTransporte @IDempresa INT AS
DELETE FROM EmpresasDeTransporte WHERE ID = @IDempresa
GO
