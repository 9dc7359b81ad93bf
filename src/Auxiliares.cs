/*
 * Resets ten local report parameters of the ReportViewer handed to the constructor to empty
 * strings, then redraws the viewer.
 */
using Microsoft.Reporting.WinForms;

namespace RemitoGenerico
{
    public class Auxiliares
    {
        /// <summary>
        /// Set once by the constructor; Limpiar uses it both for clearing and for the refresh.
        /// </summary>
        private ReportViewer Reporte;
        //este es el constructor
        public Auxiliares(ReportViewer Reporte)
        {
            this.Reporte = Reporte;
        }

        public void Limpiar()
        {
            AgregarParametroFactura(Reporte, "MedioDeTransporte", "");
            AgregarParametroFactura(Reporte, "REFCliente", "");
            AgregarParametroFactura(Reporte, "NumeroDeDespacho", "");
            AgregarParametroFactura(Reporte, "NumeroDeGuia", "");
            AgregarParametroFactura(Reporte, "INTERNO", "");
            AgregarParametroFactura(Reporte, "Domicilio", "");
            AgregarParametroFactura(Reporte, "CUIT", "");
            AgregarParametroFactura(Reporte, "LugarCargaDescarga", "");
            AgregarParametroFactura(Reporte, "SEÑORES", "");
            AgregarParametroFactura(Reporte, "IVA", "");
            // The refresh runs after all ten parameters are set, so the viewer redraws once with
            // every blanked value.
            Reporte.RefreshReport();
        }
        /// <summary>
        /// Works on the viewer passed in rather than the stored field, so any ReportViewer can be
        /// targeted.
        /// </summary>
        public void AgregarParametroFactura(ReportViewer RV, string NombreParametro, string Valor)
        {
            ReportParameter Param = new ReportParameter();
            Param.Name = NombreParametro;
            // Limpiar passes an empty string, so the parameter is set to blank text rather than left
            // unset.
            Param.Values.Add(Valor);
            // The array has one element, so SetParameters is called once per parameter.
            ReportParameter[] Parametros = { Param };
            RV.LocalReport.SetParameters(Parametros);
        }

    }
}
