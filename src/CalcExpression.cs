/*
 * Converts an infix expression to postfix with the shunting-yard method and evaluates it on a
 * value stack. GetCalcStack splits the text into operand tokens and operator characters. Calc
 * walks that list and resolves names through the getValue callback, so one parsed list can be
 * evaluated again with other values.
 */
using System;
using System.Collections;
using System.Globalization;

// Arithmetic expressions: parsed once into postfix order, then evaluated with names looked up.
public class CalcExpression
{
    // The stack holds floats (numbers), strings (names) and chars (operators; 'u' is unary minus).
    public static ArrayList GetCalcStack(string expression)
    {
        ArrayList output = new ArrayList();
        Stack ops = new Stack();
        // Tells whether a '-' is unary. It is true at the start and after a binary operator, and a
        // '(' leaves it unchanged, so "a*(-b)" reads the minus as unary.
        bool expectOperand = true;
        int i = 0;
        while (i < expression.Length)
        {
            char c = expression[i];
            // Letters, digits, '.' and '_' form one token. "2.5" parses as the float 2.5 under the
            // invariant culture, while "speed_max" stays a name.
            if (char.IsLetterOrDigit(c) || c == '.' || c == '_')
            {
                int start = i;
                while (i < expression.Length && (char.IsLetterOrDigit(expression[i]) || expression[i] == '.' || expression[i] == '_'))
                    i++;
                string token = expression.Substring(start, i - start);
                float number;
                if (float.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    output.Add(number);
                else
                    output.Add(token);
                expectOperand = false;
                continue;
            }

            if (c == '(')
            {
                ops.Push(c);
            }
            else if (c == ')')
            {
                // Moves operators out until the matching '(', which is then dropped.
                while ((char)ops.Peek() != '(')
                    output.Add(ops.Pop());
                ops.Pop();
                expectOperand = false;
            }
            else if (c == '-' && expectOperand)
            {
                ops.Push('u');
            }
            else if (c == '+' || c == '-' || c == '*' || c == '/')
            {
                // Popping on equal precedence makes operators left-associative: "8-3-2" becomes 8
                // 3 - 2 -, which evaluates to 3.
                while (ops.Count > 0 && (char)ops.Peek() != '(' && Precedence((char)ops.Peek()) >= Precedence(c))
                    output.Add(ops.Pop());
                ops.Push(c);
                expectOperand = true;
            }
            // Spaces and any other characters not handled above are skipped by this step.
            i++;
        }
        while (ops.Count > 0)
            output.Add(ops.Pop());
        return output;
    }

    private static int Precedence(char op)
    {
        // Unary minus binds tightest, so "-a*b" becomes a u b *.
        return op == 'u' ? 3 : (op == '*' || op == '/') ? 2 : 1;
    }

    // An empty (null) stack is 0.
    public static float Calc(ArrayList stack, Func<string, float> getValue)
    {
        if (stack == null)
            return 0;

        Stack values = new Stack();
        foreach (object token in stack)
        {
            if (token is float)
            {
                values.Push(token);
            }
            else if (token is string)
            {
                // The name is resolved on every evaluation and for every place it occurs.
                values.Push(getValue((string)token));
            }
            else if ((char)token == 'u')
            {
                values.Push(-(float)values.Pop());
            }
            else
            {
                // The right operand is on top. For "8 3 -", b is 3 and a is 8, which gives 5.
                float b = (float)values.Pop();
                float a = (float)values.Pop();
                switch ((char)token)
                {
                    case '+': values.Push(a + b); break;
                    case '-': values.Push(a - b); break;
                    case '*': values.Push(a * b); break;
                    // Float division by zero yields infinity or NaN rather than throwing.
                    default: values.Push(a / b); break;
                }
            }
        }
        // An empty token list leaves the stack empty and gives 0.
        return values.Count > 0 ? (float)values.Pop() : 0;
    }
}
