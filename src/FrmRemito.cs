/*
 * Fills the parameters of the Remito.rdlc report from one window and also registers, edits and
 * deletes carriers. The constructor makes one TextBox in Campos for each parameter the report
 * declares. Grid selections and Buscar write into those boxes, Generar copies them all into the
 * report through Auxiliares, and Limpiar clears both. The handlers index Campos by fixed names
 * such as "INTERNO" and "IVA", so the report must declare those names or the handlers throw
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using RemitoGenerico.Carpeta;
using RemitoGenerico.Domicilio;
using RemitoGenerico.Empresa;
using RemitoGenerico.Generica;
using RemitoGenerico.Importador;

namespace RemitoGenerico
{
    public class FrmRemito : Form
    {
        internal readonly ReportViewer Reporte = new ReportViewer { Dock = DockStyle.Right, Width = 320 };
        /// <summary>
        /// One box per report parameter, keyed by its name; filled only in the constructor.
        /// </summary>
        internal readonly Dictionary<string, TextBox> Campos = new Dictionary<string, TextBox>();
        internal readonly DataGridView GrillaInternos = new DataGridView { Width = 420, ReadOnly = true }, GrillaDomicilios = new DataGridView { Width = 420, ReadOnly = true };
        internal readonly TextBox TxtImportador = new TextBox(), TxtIdEmpresa = new TextBox(), TxtNombreEmpresa = new TextBox(), TxtCuitEmpresa = new TextBox();
        internal readonly Label Estado = new Label { AutoSize = true };
        internal readonly Button BtnGenerar, BtnLimpiar, BtnBuscar;
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
        private readonly Auxiliares auxiliares;
        private readonly ABMtransportistas transportistas = new ABMtransportistas();

        public FrmRemito()
        {
            Text = "Remito";
            Width = 1000;
            Height = 650;
            Controls.Add(panel);
            Controls.Add(Reporte);
            // Resolved against the executable's folder, and set before GetParameters below reads
            // the definition.
            Reporte.LocalReport.ReportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Remito.rdlc");
            auxiliares = new Auxiliares(Reporte);
            Load += delegate { auxiliares.Limpiar(); };

            foreach (ReportParameterInfo p in Reporte.LocalReport.GetParameters())
                Agregar(p.Name, Campos[p.Name] = new TextBox());
            BtnGenerar = Boton("Generar", Generar);
            BtnLimpiar = Boton("Limpiar", Limpiar);

            // A null result, as on a database error, leaves the grid unbound.
            GrillaCarpeta internos = GrillaCarpetaSA.SelectAll();
            if (internos != null) GrillaInternos.DataSource = internos.Datos;
            GrillaDomicilio domicilios = GrillaDomicilioSA.selectAll();
            if (domicilios != null) GrillaDomicilios.DataSource = domicilios.Datos;
            GrillaInternos.SelectionChanged += ElegirInterno;
            GrillaDomicilios.SelectionChanged += ElegirDomicilio;
            Agregar("Internos", GrillaInternos);
            Agregar("Domicilios", GrillaDomicilios);

            Agregar("ID importador", TxtImportador);
            BtnBuscar = Boton("Buscar", Buscar);
            Agregar("", Estado);

            Agregar("ID transportista", TxtIdEmpresa);
            Agregar("Nombre", TxtNombreEmpresa);
            Agregar("CUIT", TxtCuitEmpresa);
            int id = 0;
            // Alta ignores the ID box; Modificar and Baja need an integer ID first and otherwise
            // call nothing.
            Boton("Alta", delegate { Guardado(transportistas.altaTransportista(TxtNombreEmpresa.Text, TxtCuitEmpresa.Text)); });
            Boton("Modificar", delegate { if (IdEmpresa(out id)) Guardado(transportistas.modificarTransportista(id, TxtNombreEmpresa.Text, TxtCuitEmpresa.Text)); });
            Boton("Baja", delegate { if (IdEmpresa(out id)) Guardado(transportistas.bajaTransportista(id)); });
        }

        private void Agregar(string titulo, Control control)
        {
            panel.Controls.Add(new Label { Text = titulo, AutoSize = true });
            panel.Controls.Add(control);
        }

        private Button Boton(string texto, EventHandler click)
        {
            Button b = new Button { Text = texto };
            b.Click += click;
            panel.Controls.Add(b);
            return b;
        }

        private void Generar(object sender, EventArgs e)
        {
            // Every box is sent, empty ones included; RefreshReport then shows the new values.
            foreach (KeyValuePair<string, TextBox> c in Campos)
                auxiliares.AgregarParametroFactura(Reporte, c.Key, c.Value.Text);
            Reporte.RefreshReport();
        }

        private void Limpiar(object sender, EventArgs e)
        {
            auxiliares.Limpiar();
            // The boxes are cleared without sending their empty text, so the report's state is
            // left to Auxiliares.Limpiar.
            foreach (TextBox t in Campos.Values) t.Clear();
        }

        private void ElegirInterno(object sender, EventArgs e)
        {
            // Null when there is no current row or the row is not bound to a DataTable; then
            // nothing changes.
            DataRowView fila = GrillaInternos.CurrentRow?.DataBoundItem as DataRowView;
            if (fila == null) return;
            // A NULL column gives DBNull, whose ToString is empty, so it clears the box.
            Campos["INTERNO"].Text = fila["Carpeta"].ToString();
            Campos["SEÑORES"].Text = fila["Cliente"].ToString();
            Campos["CUIT"].Text = fila["CUIT"].ToString();
        }

        private void ElegirDomicilio(object sender, EventArgs e)
        {
            DataRowView fila = GrillaDomicilios.CurrentRow?.DataBoundItem as DataRowView;
            if (fila == null) return;
            DomicilioImportador domicilio = new DomicilioImportador { Domicilio = fila["domicilio"].ToString(), Cuit = fila["cuit"].ToString() };
            Campos["Domicilio"].Text = domicilio.Domicilio;
            // Both grids write CUIT, so the last selection wins: interno C-2 (30-2) and then
            // domicilio Calle 2 (30-4) leaves 30-4.
            Campos["CUIT"].Text = domicilio.Cuit;
        }

        private void Buscar(object sender, EventArgs e)
        {
            Clientes cliente = ClientesDA.selectByGeneradorid(TxtImportador.Text);
            // The lookup gives null when no importer matches; then only Estado changes, e.g. ID 99
            // shows the not-found text and the boxes keep theirs.
            Estado.Text = cliente == null ? "No se encontró el importador con ID " + TxtImportador.Text : "";
            if (cliente == null) return;
            Campos["SEÑORES"].Text = cliente.Nombre;
            Campos["Domicilio"].Text = cliente.Domicilio;
            Campos["CUIT"].Text = cliente.Cuit;
            Campos["IVA"].Text = cliente.Iva;
        }

        private bool IdEmpresa(out int id)
        {
            // Accepts surrounding spaces and a sign, and rejects empty text, decimals and values
            // beyond Int32.
            bool entero = int.TryParse(TxtIdEmpresa.Text, out id);
            if (!entero) MessageBox.Show("El ID del transportista debe ser un número entero.");
            return entero;
        }

        private void Guardado(bool guardado)
        {
            Estado.Text = guardado ? "Transportista guardado." : "No se pudo guardar el transportista.";
        }
    }
}
