using System.Data;

namespace RemitoGenerico.Importador
{
    /// <summary>
    /// Las filas de Importadores_Domicilio que GrillaDomicilioSA.selectAll carga para la grilla.
    /// </summary>
    public class GrillaDomicilio
    {
        public DataTable Datos { get; set; }
    }
}
