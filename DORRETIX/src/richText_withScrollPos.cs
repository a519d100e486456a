/*
 * RichTextBox that counts the lines appended through myAppendText and scrolls by pixel position
 * with the EM_GETSCROLLPOS and EM_SETSCROLLPOS messages. NumLines counts calls, not text lines,
 * and only myClear resets it, so callers must use these two methods instead of the base ones.
 * myScrollToCaret estimates how many lines fit in the box and, once more than that have been
 * appended, sets the vertical scroll so the last ones show.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DORRETIX
{
	public partial class richText_withScrollPos : RichTextBox
	{
		#region Win API constants and structures

		public const int WM_USER       = 0x0400;
		public const int EM_GETSCROLLPOS = WM_USER + 221;
		public const int EM_SETSCROLLPOS = WM_USER + 222;

		public struct POINT 
		{
			public int x;
			public int y;
		}
		#endregion

		#region Win API Functions


		[DllImport("user32", EntryPoint = "SendMessage")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, IntPtr lParam);

		[DllImport("user32", EntryPoint = "PostMessage")]
		public static extern int PostMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

		#endregion

		// Constructor
		public richText_withScrollPos() {this.NumLines = 0;}
		
		// AppendText
		public void myAppendText(string text)
		{
			base.AppendText(text);
			this.NumLines = this.NumLines + 1;
		}

		// Clear
		public void myClear()
		{
			base.Clear();
			this.NumLines = 0;
		}

		// NumLines
		private int numLines;
		public int NumLines
		{
			get {return this.numLines;}
			set {this.numLines = value;}
		}
		
		// GetScrollPos
		public POINT GetScrollPos()
		{
			// The POINT passes through unmanaged memory: it is zeroed, filled in by the control,
			// copied back and then freed.
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));
			Marshal.StructureToPtr(new POINT(), ptr, false);
			SendMessage(this.Handle, EM_GETSCROLLPOS, 0, ptr);
			POINT pos = (POINT)Marshal.PtrToStructure(ptr, typeof(POINT));
			Marshal.FreeHGlobal(ptr);
			return pos;
		}

		// SetScrollPos
		public void SetScrollPos(POINT pos)
		{
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));
			Marshal.StructureToPtr(pos, ptr, false);
			SendMessage(this.Handle, EM_SETSCROLLPOS, 0, ptr);
			Marshal.FreeHGlobal(ptr);
		}

		// ScrollToCaret
		public void myScrollToCaret()
		{
			int numLinesVisibles = 0;
			POINT pos;

			// Integer division: the visible line count is truncated.
			if(this.Height > 400)
				numLinesVisibles = this.Height / (this.PreferredHeight - 6);
			else
				numLinesVisibles = this.Height / (this.PreferredHeight - 5);

			// Example: Height 300 and PreferredHeight 20 give 300 / 15 = 20 visible lines, and
			// with NumLines 25, y = 14 * 5 + 20 = 90 pixels. When fewer lines have been appended
			// than fit, the scroll position is left untouched.
			if(this.NumLines >= numLinesVisibles)
			{
				pos.x = 0;
				pos.y = ((this.PreferredHeight - 6) * (this.NumLines - numLinesVisibles)) + this.PreferredHeight;
				this.SetScrollPos(pos);
			}
		}
	}
}
