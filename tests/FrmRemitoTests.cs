/*
 * Drives a shown FrmRemito over the fixture's database: picking grid rows, generating and clearing
 * the report, and the importer lookup. xUnit builds this class for every test while the fixture is
 * shared, so the inserts repeat and each test gets a new form. The assertions rely only on
 * positions that repeats don't move, such as the second row and importer ID 1.
 */
using System.Linq;
using Xunit;

namespace RemitoGenerico.Tests
{
    public class FrmRemitoTests : IClassFixture<Servidor>
    {
        private readonly FrmRemito frm;

        public FrmRemitoTests(Servidor servidor)
        {
            servidor.Ejecutar(servidor.Seguimiento, "INSERT INTO SEGUIMIENTOOPERACIONES (Carpeta, Cliente, CUIT) VALUES ('C-1', 'Acme SA', '30-1'), ('C-2', 'Beta', '30-2');"
                + "INSERT INTO Importadores_Domicilio (domicilio, cuit) VALUES ('Calle 1', '30-3'), ('Calle 2', '30-4')");
            servidor.Ejecutar(servidor.Contable, "INSERT INTO Importadores (CUIT, Nombre, Direccion, Tipo) VALUES ('30-7', 'Gamma SA', 'Calle 7', 'Monotributo')");
            frm = new FrmRemito();
            // Showing raises Load, so Auxiliares.Limpiar has run before any test step.
            frm.Show();
        }

        private void EnBlanco()
        {
            // Expects the report to declare exactly ten parameters, each holding one empty value.
            Assert.Equal(Enumerable.Repeat("", 10), frm.Reporte.LocalReport.GetParameters().Select(p => p.Values.Single()));
        }

        [Fact]
        public void ElegirInternoYDomicilioYGenerarLlenanElRemitoYLimpiarLoBlanquea()
        {
            EnBlanco();
            // Setting CurrentCell raises SelectionChanged, which runs ElegirInterno and then
            // ElegirDomicilio; that order is why CUIT ends as 30-4.
            frm.GrillaInternos.CurrentCell = frm.GrillaInternos.Rows[1].Cells[0];
            frm.GrillaDomicilios.CurrentCell = frm.GrillaDomicilios.Rows[1].Cells[0];
            frm.Campos["NumeroDeGuia"].Text = "G-55";
            frm.BtnGenerar.PerformClick();
            Assert.Equal(new[] { "C-2", "Beta", "Calle 2", "30-4", "G-55" }, new[] { "INTERNO", "SEÑORES", "Domicilio", "CUIT", "NumeroDeGuia" }.Select(p => frm.Reporte.LocalReport.GetParameters()[p].Values.Single()));

            frm.BtnLimpiar.PerformClick();
            EnBlanco();
            Assert.All(frm.Campos.Values, t => Assert.Equal("", t.Text));
        }

        [Fact]
        public void BuscarLlenaLosDatosDelImportadorOAvisaQueNoEsta()
        {
            frm.BtnLimpiar.PerformClick();
            frm.TxtImportador.Text = "99";
            frm.BtnBuscar.PerformClick();
            // An unknown ID leaves every box empty and names the ID in Estado.
            Assert.All(frm.Campos.Values, t => Assert.Equal("", t.Text));
            Assert.Contains("99", frm.Estado.Text);

            frm.TxtImportador.Text = "1";
            frm.BtnBuscar.PerformClick();
            Assert.Equal(new[] { "Gamma SA", "Calle 7", "30-7", "Monotributo" }, new[] { "SEÑORES", "Domicilio", "CUIT", "IVA" }.Select(p => frm.Campos[p].Text));
        }
    }
}
