/*
 * Checks and evaluates search expressions made of terms joined by AND, OR and NOT, with
 * parentheses for grouping. Both public methods run the same pipeline: NormalizeExpression splits
 * the text into tokens and separates parentheses, ConvertToPostFix reorders them into postfix
 * form, and a stack of booleans then walks that postfix list. IsValid only checks operand counts,
 * while Evaluate tests each term against a text.
 */
using System;
using System.Collections.Generic;

namespace telteZo.Helpers
{
    public static class BooleanExpressionHelpers
    {
        /// <summary>
        /// Every term is pushed as true, so the result depends only on structure. For example, "a
        /// b" leaves two values on the stack and returns false.
        /// </summary>
        public static bool IsValid(string expression)
        {
            var postfix = ConvertToPostFix(expression);
            Stack<bool> stack = new Stack<bool>();

            foreach (var token in postfix)
            {
                string upperToken = token.ToUpper();
                if (upperToken != "AND" && upperToken != "OR" && upperToken != "NOT")
                {
                    stack.Push(true); // Assuming all search terms are initially true
                }
                else if (upperToken == "AND")
                {
                    // Rejects an operator that has too few operands before it, such as a leading
                    // "AND b".
                    if (stack.Count < 2)
                    {
                        return false;
                    }
                    stack.Push(stack.Pop() & stack.Pop());
                }
                else if (upperToken == "OR")
                {
                    if (stack.Count < 2)
                    {
                        return false;
                    }
                    stack.Push(stack.Pop() | stack.Pop());
                }
                else if (upperToken == "NOT")
                {
                    if (stack.Count < 1)
                    {
                        return false;
                    }
                    stack.Push(!stack.Pop());
                }
            }

            // Exactly one value must remain, otherwise terms are left without an operator joining
            // them.
            return stack.Count == 1;
        }

        /// <summary>
        /// Returns true only when the expression reduces to a single true value for this text.
        /// </summary>
        public static bool Evaluate(string text, string expression)
        {
            var postfix = ConvertToPostFix(expression);
            Stack<bool> stack = new Stack<bool>();

            foreach (var token in postfix)
            {
                string upperToken = token.ToUpper();
                if (upperToken != "AND" && upperToken != "OR" && upperToken != "NOT")
                {
                    // Operators are matched case-insensitively, but terms are checked with
                    // string.Contains, an ordinal, case-sensitive substring test.
                    bool found = text.Contains(token);
                    stack.Push(found);
                }
                else if (upperToken == "AND")
                {
                    // A missing operand counts as false here instead of failing, so malformed
                    // input still yields a boolean.
                    var right = stack.Count > 0 ? stack.Pop() : false;
                    var left = stack.Count > 0 ? stack.Pop() : false;
                    stack.Push(right && left);
                }
                else if (upperToken == "OR")
                {
                    var right = stack.Count > 0 ? stack.Pop() : false;
                    var left = stack.Count > 0 ? stack.Pop() : false;
                    stack.Push(right || left);
                }
                else if (upperToken == "NOT")
                {
                    // With no operand the default is true, so a bare NOT yields false.
                    var operand = stack.Count > 0 ? stack.Pop() : true;
                    stack.Push(!operand);
                }
            }

            return stack.Count == 1 && stack.Pop();
        }

        /// <summary>
        /// Reorders infix tokens into postfix using an operator stack. For example, "a AND (b OR
        /// c)" becomes a, b, c, OR, AND.
        /// </summary>
        private static string[] ConvertToPostFix(string expression)
        {
            Dictionary<string, int> precedences = new Dictionary<string, int>
            {
                { "OR", 1 },
                { "AND", 2 },
                { "NOT", 3 }
            };

            string output = "";
            Stack<string> stack = new Stack<string>();
            var normalizedExpression = NormalizeExpression(expression);

            foreach (var token in normalizedExpression)
            {
                string upperToken = token.ToUpper();
                if (upperToken != "AND" && upperToken != "OR" && upperToken != "NOT" && token != "(" && token != ")")
                {
                    // Terms go straight to the output, each with a leading space that is trimmed
                    // at the end.
                    output += " " + token;
                }
                else if (stack.Count == 0 || token == "(")
                {
                    stack.Push(upperToken);
                }
                else if (token == ")")
                {
                    // Pops operators to the output until the matching "(", which is discarded.
                    var top = stack.Pop();
                    while (top != "(")
                    {
                        output += " " + top;
                        top = stack.Pop();
                    }
                }
                else
                {
                    if (stack.Peek() == "(")
                    {
                        stack.Push(upperToken);
                    }
                    else
                    {
                        // Only operators with strictly higher precedence are popped. Equal ones
                        // stay stacked, so "a OR b OR c" becomes a b c OR OR.
                        while (stack.Count > 0 && stack.Peek() != "(" && precedences[stack.Peek()] > precedences[upperToken])
                        {
                            var top = stack.Pop();
                            output += " " + top;
                        }

                        stack.Push(upperToken);
                    }
                }
            }

            // Flushes any remaining operators in stack order.
            while (stack.Count > 0)
            {
                output += " " + stack.Pop();
            }

            // Trim removes the first leading space, and Split() breaks the string on whitespace.
            return output.Trim().Split();
        }

        /// <summary>
        /// Splits on whitespace and peels parentheses off each word, so "(a" gives "(" and "a", and
        /// "b))" gives "b", ")" and ")".
        /// </summary>
        private static List<string> NormalizeExpression(string expression)
        {
            var tokens = expression.Split();
            List<string> normalizedTokens = new List<string>();

            foreach (var token in tokens)
            {
                var tempToken = token;
                // Every "(" in the word is handled before any ")", and text found before each one
                // becomes its own token.
                while (tempToken.IndexOf('(') != -1)
                {
                    int index = tempToken.IndexOf('(');
                    if (index > 0)
                    {
                        normalizedTokens.Add(tempToken.Substring(0, index));
                    }
                    normalizedTokens.Add("(");
                    tempToken = tempToken.Substring(index + 1);
                }

                while (tempToken.IndexOf(')') != -1)
                {
                    int index = tempToken.IndexOf(')');
                    if (index > 0)
                    {
                        normalizedTokens.Add(tempToken.Substring(0, index));
                    }
                    normalizedTokens.Add(")");
                    tempToken = tempToken.Substring(index + 1);
                }

                // Empty fragments, from repeated spaces or a bare parenthesis, are not added.
                if (tempToken.Length > 0)
                {
                    normalizedTokens.Add(tempToken);
                }
            }

            return normalizedTokens;
        }
    }

}
