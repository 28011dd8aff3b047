using System;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// Shared helpers. Remembers where the last table edge was drawn, so that a band (group
	/// heading, subtotal, total) printed right under a table draws no second line there.
	/// </summary>
	public class StaticVars
	{
		private static int borderPage = -1;
		private static float borderY = 0;

		public static bool equalsFloat(float a, float b)
		{
			return Math.Abs(a - b) < 0.01f;
		}

		public static void ResetTopBorder()
		{
			borderPage = -1;
		}

		internal static bool HasTopBorder(int page, float y)
		{
			return page == borderPage && equalsFloat(y, borderY);
		}

		internal static void SetTopBorder(int page, float y)
		{
			borderPage = page;
			borderY = y;
		}
	}
}
