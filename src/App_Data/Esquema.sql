CREATE TABLE inv.rwExistencias (IDProducto int, Producto varchar(50), Descripcion varchar(200), Cantidad int, Minimo int);
CREATE TABLE dbo.Contactos (Contacto int, Nombre varchar(100));
CREATE TABLE cli.EncuestaEnviada (ID bigint, Contacto int);
