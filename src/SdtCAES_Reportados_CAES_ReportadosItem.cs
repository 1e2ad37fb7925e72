using System;
using System.Xml.Serialization;
using GeneXus.Application;
namespace GeneXus.Programs
{
	/* One reported CAE range or certificate: its CFE type (0 for the certificate), the days left to
	   its expiry and the numbers left (0 for the certificate). */
	public class SdtCAES_Reportados_CAES_ReportadosItem
	{
		public SdtCAES_Reportados_CAES_ReportadosItem( )
		{
		}

		public SdtCAES_Reportados_CAES_ReportadosItem( IGxContext context )
		{
			this.context = context;
		}

		[XmlElement(ElementName="TipoCFE")]
		public short gxTpr_Tipocfe { get; set; }

		[XmlElement(ElementName="Dias")]
		public short gxTpr_Dias { get; set; }

		[XmlElement(ElementName="Faltan")]
		public long gxTpr_Faltan { get; set; }

		private IGxContext context ;
	}
}
