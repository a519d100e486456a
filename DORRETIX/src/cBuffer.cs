/*
 * Fixed-capacity byte accumulator: setting Buffer appends only the bytes that still fit and drops
 * the rest, and reading Buffer returns a copy of the stored bytes and empties it.
 */
namespace DORRETIX
{
	using System;

	/// <summary>
	/// Summary description for cBuffer.
	/// </summary>
	public class cBuffer
	{
		byte[] buffer;
		byte[] buff;
		int length;

		public cBuffer(int tamaño)
		{
			buffer = new byte[tamaño];
			length = 0;
		}

		public byte[] Buffer
		{
			get
			{
				buff = new byte[this.Length];
				for(int i = 0; i<this.Length; i++)
					buff[i] = buffer[i];
				this.Length = 0;
				return buff;
			}
			set
			{
				int i=0;
				// Example: capacity 10 holding 7 bytes, setting 5 bytes copies only the first 3.
				int maximo = (value.Length + this.Length > buffer.Length) ? buffer.Length - this.Length : value.Length;
				for(; i < maximo; i++)
				{
					buffer[this.Length] = value[i];
					this.Length++;
				}
			}
		}

		public int Length
		{
			get{return length;}
			set{length = value;}
		}

		public bool IsEmpty
		{
			get{return Length == 0;}
		}
	}
}
