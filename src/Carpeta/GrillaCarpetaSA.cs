/*
 * Reads the ID, Carpeta, Cliente and CUIT columns of every SEGUIMIENTOOPERACIONES row into a
 * DataTable and hands it back wrapped in a GrillaCarpeta, using the tracking connection string
 * from Config. Any failure is logged and turned into a null result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Alpha.Util.Log;

namespace RemitoGenerico.Carpeta
{
    /// <summary>
    /// Descripción breve de GrillaCarpetaSA.
    /// </summary>
    public class GrillaCarpetaSA
    {
        #region SelectAll
        ///<summary>
        /// Método: SelectAll
        ///  
        /// Comentarios: Selecciona de la tabla SEGUIMIENTOOPERACIONES los campos ID, Carpeta, Cliente, CUIT
        ///</summary>
        public static GrillaCarpeta SelectAll()
        {
            try
            {
                using (SqlConnection c = new SqlConnection(Config.ConnectionStringSeguimiento))
                {
                    using (SqlCommand q = new SqlCommand())
                    {
                        c.Open();
                        q.Connection = c;
                        q.CommandType = CommandType.Text;
                        // There is no WHERE or ORDER BY, so the whole table is loaded and the row
                        // order is whatever the server returns.
                        q.CommandText = "SELECT ID,Carpeta,Cliente, CUIT FROM SEGUIMIENTOOPERACIONES";
                        q.CommandTimeout = 90;

                        GrillaCarpeta obj = new GrillaCarpeta();
                        SqlDataAdapter sda = new SqlDataAdapter(q);
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        obj.Datos = dt;

                        return obj;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("No se pueden leer los internos." + ex.ToString());
                // Callers must check for null, because an error reading the setting, opening the
                // connection or filling the table all end here.
                return null;
            }
        }
        #endregion
    }
}
