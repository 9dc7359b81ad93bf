using System;
using System.IO;
using System.Linq;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace RemitoGenerico.Tests
{
    public class AuxiliaresTests
    {
        [Fact]
        public void AgregarParametroFacturaDejaElValorYLimpiarBlanqueaLosDiez()
        {
            ReportViewer rv = new ReportViewer();
            rv.LocalReport.ReportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Remito.rdlc");
            Auxiliares aux = new Auxiliares(rv);

            aux.AgregarParametroFactura(rv, "SEÑORES", "Acme SA");
            Assert.Equal("Acme SA", rv.LocalReport.GetParameters()["SEÑORES"].Values.Single());

            aux.Limpiar();
            Assert.Equal(10, rv.LocalReport.GetParameters().Count(p => p.Values.Single() == ""));
        }
    }
}
