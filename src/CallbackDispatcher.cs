using System;

namespace Steamworks
{
	public static class CallbackDispatcher
	{
		/// <summary>
		/// Reports an exception raised while native code called into a wrapper. It never rethrows,
		/// so no exception crosses back into native code.
		/// </summary>
		public static void ExceptionHandler(Exception e)
		{
			Console.Error.WriteLine(e);
		}
	}
}
