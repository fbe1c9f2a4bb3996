/*
 * Turns the application-wide wait cursor on when constructed and off when disposed. The state is
 * one static flag, so nested instances are not counted.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PersistenceModelEditor
{
	public class HourGlass : IDisposable
	{
		[DllImport("user32.dll")] static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

		public HourGlass()
		{
			Enabled = true;
		}
		public void Dispose()
		{
			Enabled = false;
		}

		public static bool Enabled
		{
			get => Application.UseWaitCursor;
			set
			{
				if (value == Application.UseWaitCursor)
					return;

				Application.UseWaitCursor = value;
				// WM_SETCURSOR makes the active form refresh its cursor right away.
				var form = Form.ActiveForm;
				if (form != null && form.Handle != null)
					SendMessage(form.Handle, /* message WM_SETCURSOR */ 0x20, form.Handle, (IntPtr)/* HTCLIENT */ 0x1);
			}
		}
	}
}
