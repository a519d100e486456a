using System;
using System.Runtime.Serialization;

namespace DORRETIX
{
	[Serializable()]
	public class cPropiedades : ISerializable
	{
		private string s_com;
		private string s_dirHost;
		private ushort i_puerto;
		private bool   b_recuperar;
		private short  i_DSR;
		private short  i_DCD;
		private bool   b_datos;
		private bool   b_habilitado;
		private bool   b_strictBaud;

		/// <summary>
		/// Leaves every field at its default: null strings, zero numbers and false flags.
		/// </summary>
		public cPropiedades() {}
		public cPropiedades(ushort com)
		{
			// Slot 0 gets "COM1" and slot 3 gets "COM4". cPrincipal maps the name back to the slot
			// with the same offset.
			Com          = "COM" + Convert.ToString(com + 1, 10);
			Habilitado   = false;
			DirHost      = "127.0.0.1";
			Puerto       = 1000;
			DCD          = PropertyKeys.ON;
			DSR          = PropertyKeys.ON;
			Recuperar    = true;
			Datos        = false;
			StrictBaudRate = false;
		}
		/// <summary>
		/// Used by BinaryFormatter. If a key is missing from the stream, the Get call throws
		/// SerializationException, which stops the read loop in DeserializeNow.
		/// </summary>
		public cPropiedades(SerializationInfo info, StreamingContext ctxt)
		{
			s_com      = info.GetString("s_com");
			s_dirHost  = info.GetString("s_dirHost");
			i_puerto   = info.GetUInt16("i_puerto");
			b_recuperar = info.GetBoolean("b_recuperar");
			i_DSR      = info.GetInt16("i_DSR");
			i_DCD      = info.GetInt16("i_DCD");
			b_datos    = info.GetBoolean("b_datos");
			b_habilitado = info.GetBoolean("b_habilitado");
			b_strictBaud = info.GetBoolean("b_strictBaud");
        }
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("s_com",      s_com);
			info.AddValue("s_dirHost",  s_dirHost);
			info.AddValue("i_puerto",   i_puerto);
			info.AddValue("b_recuperar",b_recuperar);
			info.AddValue("i_DSR",      i_DSR);
			info.AddValue("i_DCD",      i_DCD);
			info.AddValue("b_datos",    b_datos);
			info.AddValue("b_habilitado",b_habilitado);
			info.AddValue("b_strictBaud",b_strictBaud);
		}
		public string Com
		{
			get {return s_com;}
			set {s_com = value;}
		}
		public ushort Puerto
		{
			get {return i_puerto;}
			set {i_puerto = value;}
		}
		public string DirHost
		{
			get {return s_dirHost;}
			set {s_dirHost = value;}
		}
		public bool Recuperar
		{
			get {return b_recuperar;}
			set {b_recuperar = value;}
		}
		public short DCD
		{
			get {return i_DCD;}
			set {i_DCD = value;}
		}
		public short DSR
		{
			get {return i_DSR;}
			set {i_DSR = value;}
		}
		public bool Datos
		{
			get {return b_datos;}
			set {b_datos = value;}
		}
		public bool Habilitado
		{
			get {return b_habilitado;}
			set {b_habilitado = value;}
		}
		public bool StrictBaudRate
		{
			get {return b_strictBaud;}
			set {b_strictBaud = value;}
		}

		public void CambiarPropiedad(short i, cPropiedades p)
		{
			// Com and Habilitado are never copied here, and a key that matches no case leaves the
			// object unchanged.
			switch(i)
			{
				case PropertyKeys.DIRHOST: DirHost = p.DirHost;
						 break;
				case PropertyKeys.PUERTO: Puerto = p.Puerto;
					     break;
				case PropertyKeys.RECUPERAR: Recuperar = p.Recuperar;
						 break;
				case PropertyKeys.DCD: DCD = p.DCD;
						 break;
				case PropertyKeys.DSR: DSR = p.DSR;
					     break;
				case PropertyKeys.DATOS: Datos = p.Datos;
					     break;
				case PropertyKeys.STRICTBAUD: StrictBaudRate = p.StrictBaudRate;
					     break;
			}
		}
	}
}
