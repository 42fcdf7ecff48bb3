/*
 * Installs a keyboard hook on the calling thread and turns each key-down message into a Keyboard
 * event that carries the key and the live Ctrl and Shift state. Activate and Deactivate share the
 * reference count in count: the first Activate installs the hook, and it is removed only when
 * Deactivate calls bring count back to zero. A handler that sets Handled keeps the key from
 * reaching the window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using telteZo.Shortcuts;

namespace rendavo.Modules.Presentation
{
	public class GridSlideShowShortcutManager
	{

		#region Local variable

		private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		private const int WH_KEYBOARD = 2;

		private const int HC_ACTION = 0;

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, uint threadId);

		[DllImport("user32.dll")]
		private static extern bool UnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll")]
		private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32")]
		private static extern uint GetCurrentThreadId();

		[DllImport("user32.dll")]
		private static extern short GetAsyncKeyState(Keys vKey);


		/// <summary>
		/// Kept in a field so the delegate stays alive while native code holds its pointer; if it
		/// were collected, the hook callback would fail.
		/// </summary>
		private HookProc KeyboardHookProcedure;

		private IntPtr keyboardHandle;

		public event EventHandler<KeyboardEventArgs> Keyboard;

		private int count;

		#endregion

		#region Function

		private IntPtr KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{

			bool pressed;

			uint lParamUint;

			uint wParamUint;

			// On 64-bit processes the pointers are widened to long first, then narrowed to uint.
			if (System.IntPtr.Size == 8)
			{
				lParamUint = Convert.ToUInt32(lParam.ToInt64());

				wParamUint = Convert.ToUInt32(wParam.ToInt64());
			}
			else
			{
				lParamUint = (uint)lParam;

				wParamUint = (uint)wParam;
			}

			//  按键持续标志1 000 0000 0000 0000 0000 0000 0000 0000

			//  正在进行的按键与按键持续状态的&运行结果为0，此时的按键才是需要处理的按键。

			if ((nCode == HC_ACTION) && ((lParamUint & 0x80000000) == 0))
			{

				Keys key = (Keys)wParamUint;

				// Bit 29 of lParam is the context code, which is set while Alt is held.
				pressed = (lParamUint & 0x20000000) != 0;


				if (Keyboard != null)
				{

					KeyboardEventArgs e = new KeyboardEventArgs(key, pressed, CtrlDown, ShiftDown);

					Keyboard(null, e);

					//  发生按键事件后是否处理，比如点了ctrl+a,假如允许传递给window系统进行处理，就会执行全选操作。

					if (e.Handled)
					{

						// A nonzero return stops the message from reaching the window and any
						// later hooks.
						return (System.IntPtr)1;
					}
				}
			}

			return CallNextHookEx(keyboardHandle, nCode, wParam, lParam);

		}



		public static bool CtrlDown
		{

			get

			{

				// The high bit 0x8000 of GetAsyncKeyState means the key is down at the moment of
				// the call.
				return (GetAsyncKeyState(Keys.LControlKey) & 0x8000) != 0 ||
					   (GetAsyncKeyState(Keys.RControlKey) & 0x8000) != 0;
			}
		}



		public static bool ShiftDown
		{

			get

			{

				return (GetAsyncKeyState(Keys.LShiftKey) & 0x8000) != 0 ||
					   (GetAsyncKeyState(Keys.RShiftKey) & 0x8000) != 0;

			}
		}



		public static bool AltDown
		{

			get

			{

				return (GetAsyncKeyState(Keys.LMenu) & 0x8000) != 0 ||
					   (GetAsyncKeyState(Keys.RMenu) & 0x8000) != 0;

			}
		}



		public void Activate()
		{

			count++;

			// Only one hook is installed however often this runs; two Activate calls give count 2
			// but one handle.
			if (keyboardHandle == System.IntPtr.Zero)
			{

				KeyboardHookProcedure = new HookProc(KeyboardHookProc);

				keyboardHandle = SetWindowsHookEx(WH_KEYBOARD, KeyboardHookProcedure, System.IntPtr.Zero,
																GetCurrentThreadId());
			}
		}



		public void Deactivate()
		{

			if (count > 0)

				count--;


			// After two Activate calls, the first Deactivate leaves count at 1, so the hook stays
			// until the second.
			if (count == 0 && keyboardHandle != System.IntPtr.Zero)
			{

				UnhookWindowsHookEx(keyboardHandle);

				keyboardHandle = System.IntPtr.Zero;

			}
		}

		#endregion
	}
}
