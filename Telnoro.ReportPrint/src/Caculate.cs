/*
 * Parses and works out an arithmetic string by recursive descent: Sum handles + and - and calls
 * Product for * and /, which calls Factor for unary minus, parentheses and numbers, so * and /
 * bind tighter. All three share the cursor pos over the space-stripped text. MakeCaculate resets
 * pos, so the same instance can be worked out again.
 */
using System;
using System.Globalization;

namespace Telnoro.ReportPrint
{
	/// <summary>
	/// Works out an arithmetic expression of numbers with + - * /, parentheses and the usual
	/// precedence, such as "12*(3.5+1)". A malformed expression throws.
	/// </summary>
	public class Caculate
	{
		private string express;
		private int pos;

		public Caculate(string express)
		{
			// Spaces are removed here, so "1 + 2" reads as "1+2" and the parser never has to skip
			// them.
			this.express = express.Replace(" ", "");
		}

		public double MakeCaculate()
		{
			pos = 0;
			double result = Sum();
			// Leftover text, such as the ")" in "1+2)", means the whole string did not parse.
			if (pos < express.Length)
				throw new Exception("表达式错误：" + express);
			return result;
		}

		private double Sum()
		{
			double result = Product();
			// The loop keeps + and - left-associative: "8-3-2" gives (8-3)-2 = 3.
			while (pos < express.Length && (express[pos] == '+' || express[pos] == '-'))
			{
				if (express[pos++] == '+')
					result += Product();
				else
					result -= Product();
			}
			return result;
		}

		private double Product()
		{
			double result = Factor();
			while (pos < express.Length && (express[pos] == '*' || express[pos] == '/'))
			{
				if (express[pos++] == '*')
					result *= Factor();
				else
					result /= Factor();
			}
			return result;
		}

		private double Factor()
		{
			if (pos < express.Length && express[pos] == '-')
			{
				pos++;
				// Unary minus recurses, so "--2" gives 2 and "-(1+2)" gives -3.
				return -Factor();
			}
			if (pos < express.Length && express[pos] == '(')
			{
				pos++;
				double result = Sum();
				if (pos >= express.Length || express[pos] != ')')
					throw new Exception("表达式中的括号不匹配：" + express);
				pos++;
				return result;
			}
			int start = pos;
			while (pos < express.Length && (char.IsDigit(express[pos]) || express[pos] == '.'))
				pos++;
			double number;
			// Only digits and '.' are taken, so at "*" in "2**3" the slice is empty and parsing
			// throws.
			if (!double.TryParse(express.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
				throw new Exception("表达式错误：" + express);
			return number;
		}
	}
}
