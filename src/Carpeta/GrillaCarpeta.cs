using System.Data;

namespace RemitoGenerico.Carpeta
{
    /// <summary>
    /// Las filas de SEGUIMIENTOOPERACIONES que GrillaCarpetaSA.SelectAll carga para la grilla.
    /// </summary>
    public class GrillaCarpeta
    {
        public DataTable Datos { get; set; }
    }
}
