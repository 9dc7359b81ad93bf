using System.Data;
using System.Data.SqlClient;
using System.Linq;
using RemitoGenerico.Carpeta;
using RemitoGenerico.Empresa;
using RemitoGenerico.Generica;
using RemitoGenerico.Importador;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemitoGenerico.Tests
{
    public class DatosTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;

        public DatosTests(Servidor servidor) { this.servidor = servidor; }

        private string[] Filas(DataTable t)
        {
            // Joins each row's values with "|"; DBNull prints as empty, so ('C-2','Beta',NULL)
            // with ID 2 gives "2|C-2|Beta|".
            return t.Rows.Cast<DataRow>().Select(f => string.Join("|", f.ItemArray)).ToArray();
        }

        [Fact]
        public void LasGrillasDevuelvenLasFilasCargadas()
        {
            servidor.Ejecutar(servidor.Seguimiento, "INSERT INTO SEGUIMIENTOOPERACIONES (Carpeta, Cliente, CUIT) VALUES ('C-1', 'Acme SA', '30-1'), ('C-2', 'Beta', NULL);"
                + "INSERT INTO Importadores_Domicilio (domicilio, cuit, CP, Localidad) VALUES ('Calle 1', '30-2', '1000', 'CABA')");

            Assert.Equal(new[] { "1|C-1|Acme SA|30-1", "2|C-2|Beta|" }, Filas(GrillaCarpetaSA.SelectAll().Datos));
            Assert.Equal(new[] { "1|Calle 1|30-2|1000|CABA" }, Filas(GrillaDomicilioSA.selectAll().Datos));
        }

        [Fact]
        public void SelectByGeneradoridMapeaElImportadorYDevuelveNullSiNoEsta()
        {
            servidor.Ejecutar(servidor.Contable, "INSERT INTO Importadores (CUIT, Nombre, Direccion, Tipo, Ciudad) VALUES ('30-7', 'Gamma SA', 'Calle 7', 'Monotributo', 'Rosario'), (NULL, 'Delta', NULL, NULL, NULL)");

            Clientes gamma = ClientesDA.selectByGeneradorid("1"), delta = ClientesDA.selectByGeneradorid("2");
            Assert.Equal(new[] { "30-7", "Gamma SA", "Calle 7", "Monotributo", "Rosario" }, new[] { gamma.Cuit, gamma.Nombre, gamma.Domicilio, gamma.Iva, gamma.Ciudad });
            // NULL columns come back as empty strings, not null.
            Assert.Equal(new[] { "", "Delta", "", "", "" }, new[] { delta.Cuit, delta.Nombre, delta.Domicilio, delta.Iva, delta.Ciudad });
            Assert.Null(ClientesDA.selectByGeneradorid("99"));
        }

        [Fact]
        public void AltaModificacionYBajaDeTransportistas()
        {
            ABMtransportistas abm = new ABMtransportistas();
            Assert.True(abm.altaTransportista("Expreso Sur", "30-5") && abm.altaTransportista("Via Norte", "30-6"));
            Assert.True(abm.modificarTransportista(1, "Expreso Austral", "30-9"));
            Assert.Equal(new[] { "1|Expreso Austral|30-9", "2|Via Norte|30-6" }, Empresas());
            Assert.True(abm.bajaTransportista(2));
            Assert.Equal(new[] { "1|Expreso Austral|30-9" }, Empresas());

            // With Seguimiento pointed at the Contable database, all three calls must fail; the
            // non-short-circuit | runs each call even after the first false.
            Servidor.Apuntar(servidor.Contable, servidor.Contable);
            Assert.False(abm.altaTransportista("Expreso Sur", "30-5") | abm.modificarTransportista(1, "", "") | abm.bajaTransportista(1));
            Servidor.Apuntar(servidor.Seguimiento, servidor.Contable);
        }

        private string[] Empresas()
        {
            DataTable t = new DataTable();
            new SqlDataAdapter("SELECT * FROM EmpresasDeTransporte", servidor.Seguimiento).Fill(t);
            return Filas(t);
        }

        [Fact]
        public void UnErrorDelServidorOLaFaltaDeConexionSeRegistraYDevuelveNull()
        {
            // Each loader now reads the other catalog; after that, port 1 with a two-second
            // timeout stands for a server that cannot be reached.
            Servidor.Apuntar(servidor.Contable, servidor.Seguimiento);
            Assert.Null(GrillaCarpetaSA.SelectAll());
            Assert.Null(ClientesDA.selectByGeneradorid("1"));
            Servidor.Apuntar("Data Source=127.0.0.1,1;Connect Timeout=2", null);
            Assert.Null(GrillaDomicilioSA.selectAll());
            Servidor.Apuntar(servidor.Seguimiento, servidor.Contable);

            // PopAllEvents also empties the shared appender; the expected texts are matched
            // exactly, spacing included.
            string log = string.Join("\n", Servidor.Log.PopAllEvents().Select(e => e.RenderedMessage));
            Assert.Contains("No se pueden leer los internos.System.Data.SqlClient.SqlException", log);
            Assert.Contains("No se pueden leer los datos del cliente seleccionado. System.Data.SqlClient.SqlException", log);
            Assert.Contains("No se puede cargar la grilla de los domicilios. System.Data.SqlClient.SqlException", log);
        }
    }
}
