// Stand-in for Microsoft's ReportViewer, which no registry here serves. It renders nothing:
// LocalReport takes only the parameters that the definition at ReportPath declares and keeps their
// values; RefreshReport shows each parameter's name and value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Label
    {
        public readonly LocalReport LocalReport = new LocalReport();

        public void RefreshReport()
        {
            Text = string.Join("\n", LocalReport.GetParameters().Select(p => p.Name + ": " + string.Join(", ", p.Values)));
        }
    }

    public class LocalReport
    {
        private ReportParameterInfoCollection parametros;
        public string ReportPath;

        public ReportParameterInfoCollection GetParameters()
        {
            // Parsed once and cached, so a later ReportPath is ignored; the library reloads the
            // definition when ReportPath changes.
            return parametros ?? (parametros = new ReportParameterInfoCollection(XDocument.Load(ReportPath).Descendants()
                .Where(e => e.Name.LocalName == "ReportParameter").Select(e => new ReportParameterInfo { Name = (string)e.Attribute("Name") })));
        }

        public void SetParameters(IEnumerable<ReportParameter> valores)
        {
            foreach (ReportParameter v in valores)
            {
                ReportParameterInfo p = GetParameters()[v.Name];
                if (p == null) throw new ArgumentException("El informe no declara el parámetro " + v.Name);
                p.Values = v.Values.ToList();
            }
        }
    }

    public class ReportParameter
    {
        public string Name;
        public readonly List<string> Values = new List<string>();
    }

    public class ReportParameterInfo
    {
        public string Name;
        /// <summary>
        /// Writable and starting empty here; the library's ReportParameterInfo.Values only has a
        /// getter.
        /// </summary>
        public IList<string> Values = new List<string>();
    }

    public class ReportParameterInfoCollection : List<ReportParameterInfo>
    {
        public ReportParameterInfoCollection(IEnumerable<ReportParameterInfo> p) : base(p) { }
        public ReportParameterInfo this[string name] { get { return Find(p => p.Name == name); } }
    }
}
