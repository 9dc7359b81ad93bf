/*
 * Loads every row of Importadores_Domicilio (ID, domicilio, cuit, CP, Localidad) from the tracking
 * database into a DataTable and hands it back wrapped in a GrillaDomicilio through its Datos
 * property. Any failure is logged and turns into a null result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RemitoGenerico.Importador
{
    public class GrillaDomicilioSA
    {
        public static GrillaDomicilio selectAll()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(RemitoGenerico.Config.ConnectionStringSeguimiento))
                using (SqlCommand command = new SqlCommand())
                {
                    connection.Open();

                    command.Connection = connection;
                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT ID,domicilio,cuit,CP,Localidad FROM Importadores_Domicilio";
                    command.CommandTimeout = 90;

                    // Grilla domicilios
                    GrillaDomicilio grilla = new GrillaDomicilio();
                    // The connection is already open, so Fill leaves it open and the using block
                    // closes it; an empty table gives a grilla with zero rows rather than null.
                    SqlDataAdapter adapter = new SqlDataAdapter(command);
                    DataTable datos = new DataTable();
                    adapter.Fill(datos);

                    grilla.Datos = datos;

                    return grilla;
                }
            }
            catch (Exception ex)
            {
                Alpha.Util.Log.Logger.Error("No se puede cargar la grilla de los domicilios. " + ex.ToString());
                return null;
            }
        }

    }
}
