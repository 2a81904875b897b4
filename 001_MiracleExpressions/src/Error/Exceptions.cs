/*
 * Defines the errors raised for bad expressions, all deriving from BadExpressionException so a
 * caller can catch every expression error with one handler or pick a specific subtype. Each
 * subtype builds its own message from the offending token, function name or character pair, so
 * throw sites pass data rather than text. The numeric-literal error can also wrap the underlying
 * parse exception as its inner exception.
 */
using System;

namespace Miracle.Expressions.Error
{
    /// <summary>
    /// Root of the hierarchy; its three constructors mirror those of Exception and let each
    /// subclass pass a finished message and an optional inner exception.
    /// </summary>
    public class BadExpressionException: Exception
    {
        public BadExpressionException()
            : base()
        {
        }


        public BadExpressionException(string message)
            : base(message)
        {
        }

        public BadExpressionException(string message, Exception inner)
            : base(message, inner)
        {
        }

    }


    public class BadCharacterLiteralException: BadExpressionException
    {
        public BadCharacterLiteralException(string character)
            : base(String.Format("Invalid character literal: {0}", character))
        {
        }
    }


    public class BadNumericLiteralException: BadExpressionException
    {
        public BadNumericLiteralException(string number, Exception ex)
            : base(String.Format("Can not parse number: {0}", number), ex)
        {
        }

        public BadNumericLiteralException(string number)
            : base(String.Format("Can not parse number: {0}", number))
        {
        }
    }


    public class InvalidParametersException: BadExpressionException
    {
        public InvalidParametersException(string methodName, int minParams, int maxParams)
            : base(InvalidParametersException.GetErrorString(methodName, minParams, maxParams))
        {
        }

        /// <summary>
        /// Picks a message from the bounds, where -1 stands for an open end: (f,0,0) says f takes
        /// no parameters, (f,2,2) that it requires 2, (f,-1,3) that it can not take more than 3,
        /// (f,2,-1) that it takes at least 2, and (f,1,3) falls through to the between form.
        /// </summary>
        private static string GetErrorString(string methodName, int minParams, int maxParams)
        {
            if (minParams == maxParams)
            {
                if (minParams == 0)
                    return String.Format("Function '{0}' does not take parameters", methodName);
                else
                    return String.Format("Function '{0}' requires {1} parameter(s)", methodName, minParams);
            }
            else if (minParams == -1 && maxParams > 0)
            {
                return String.Format("Function '{0}' can not take more than {1} parameter(s)", methodName, maxParams);
            }
            else if (maxParams == -1 && minParams > 0)
            {
                return String.Format("Function '{0}' takes at least {1} parameter(s)", methodName, minParams);
            }
            else
                return String.Format("Invalid number of parameters for Function '{0}' should be between {1} - {2}", methodName, minParams, maxParams);
        }
    }


    public class MalformedExpressionException: BadExpressionException
    {
        public MalformedExpressionException() : base("Invalid expression syntax")
        {
        }
    }


    /// <summary>
    /// Carries the same message text as UnknownFunctionException, so only the exception type tells
    /// an unknown aggregate name from an unknown ordinary function name.
    /// </summary>
    public class UnknownAggregateFunctionException: BadExpressionException
    {
        public UnknownAggregateFunctionException(string functionName)
            : base(String.Format("Unknown function name '{0}' in expression", functionName))
        {
        }
    }


    public class UnknownFunctionException: BadExpressionException
    {
        public UnknownFunctionException(string functionName)
            : base(String.Format("Unknown function name '{0}' in expression", functionName))
        {
        }
    }


    /// <summary>
    /// Declared without an access modifier, so it is internal and code outside the assembly can
    /// catch it only as BadExpressionException. The format puts the closing character first, so
    /// ('(', ')') reads "A ')' symbol must follow a '(' symbol".
    /// </summary>
    class UnterminatedEnclosureException: BadExpressionException
    {
        public UnterminatedEnclosureException(char startChar, char endChar)
            : base(String.Format("A '{1}' symbol must follow a '{0}' symbol", startChar, endChar))
        {
        }
    }


    public class UnterminatedCharacterLiteralException: BadExpressionException
    {
        public UnterminatedCharacterLiteralException()
            : base("Unterminated character literal found")
        {
        }
    }


    public class UnterminatedStringLiteralException: BadExpressionException
    {
        public UnterminatedStringLiteralException()
            : base("Unterminated string literal found")
        {
        }
    }


}
