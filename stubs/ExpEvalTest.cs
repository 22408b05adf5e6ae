// Stand-in for the "ExpEvalTest" expression evaluator (class mcCalc): evaluates an arithmetic
// expression (numbers, + - * / %, parentheses) to a double.
using System;
using System.Data;
using System.Globalization;

namespace ExpEvalTest
{
    public class mcCalc
    {
        public double evaluate(string expression)
        {
            // DataTable.Compute parses and evaluates the expression; the result is a boxed number.
            object result = new DataTable { Locale = CultureInfo.InvariantCulture }.Compute(expression, null);
            return Convert.ToDouble(result, CultureInfo.InvariantCulture);
        }
    }
}
