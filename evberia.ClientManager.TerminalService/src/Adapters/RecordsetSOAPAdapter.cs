using System;
using System.Runtime.InteropServices;
using ADODB;

namespace evberia.ClientManager.TerminalService.Adapters
{
	/// <summary>
	/// Adapta un Recordset a una cadena xml, y al revés.
	/// </summary>
	public class RecordsetSOAPAdapter
	{
		public RecordsetSOAPAdapter()
		{
		}

		/// <summary>
		/// Se recibe el xml de un documento como cadena string, se crea un nuevo recordset, se carga en el recordset
		/// y se devuelve el recordset cargado.
		/// </summary>
		/// <param name="xml"> string con un documento xml.</param>
		/// <returns>Recordset cargado, o null si el xml está vacío.</returns>
		public static Recordset GetRecordset(string xml)
		{
			if(xml == null || xml.Trim() == "")
			{
				return null;
			}

			Recordset r = new RecordsetClass();
			Stream s = new StreamClass();

			try
			{
				s.Open(Type.Missing, ConnectModeEnum.adModeUnknown, StreamOpenOptionsEnum.adOpenStreamUnspecified, null, null);
				s.WriteText(xml, StreamWriteEnum.adWriteChar);
				s.Position = 0;
				r.Open(s, Type.Missing, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockReadOnly, 0);
				return r;
			}
			catch
			{
				if(Marshal.IsComObject(r))
					Marshal.ReleaseComObject(r);
				throw;
			}
			finally
			{
				if(s.State == ObjectStateEnum.adStateOpen)
					s.Close();
				if(Marshal.IsComObject(s))
					Marshal.ReleaseComObject(s);
			}
		}


		/// <summary>
		/// Guarda en elemento xml en un string, y lo devuelve.
		/// </summary>
		/// <param name="r">Recordset con xml.</param>
		/// <returns>String con xml.</returns>
		public static string GetXmlString(Recordset r)
		{
			string s = "";
			Stream ss = new StreamClass();
			try
			{
				if(r != null)
				{
					r.Save(ss, PersistFormatEnum.adPersistXML);
					s = ss.ReadText(ss.Size);
				}
				return s;
			}
			finally
			{
				if(ss.State == ObjectStateEnum.adStateOpen)
					ss.Close();
				if(Marshal.IsComObject(ss))
					Marshal.ReleaseComObject(ss);
			}
		}
	}
}
