/*
 * Turns an expression string into a tree of ExpressionPart objects in one left-to-right character
 * scan. Local lambdas share the scanner's flags and buffer: text gathers in sbPart, AddPart
 * classifies it into a part, and AddNewPart chains adjacent parts such as member accesses,
 * indexers and calls into a PartList. Binary operators pass through a shunting-yard stack into a
 * postfix list, and SolvePostFix folds that list into OperationPart nodes. Brackets and indexers
 * recurse into Compile on the enclosed range. Switch blocks and function arguments are split by
 * Utils helpers and compiled by the switch builder or the function itself.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using Miracle.Expressions.Compiler.Parts;
using BraraTor.Data.Bindings.Expressions.Compiler;
using Miracle.Expressions.Operators;
using Miracle.Expressions.Functions;
using System.Linq;
using System.Globalization;
using Miracle.Expressions.Error;
using Miracle.Expressions.Types;

namespace Miracle.Expressions.Compiler
{
    public class ExpressionCompiler
    {
		/// <summary>
		/// Public entry point. A null expression yields null instead of a tree. Any other string is
		/// compiled over its whole range, index 0 to Length - 1 inclusive.
		/// </summary>
		public static ExpressionPart Compile(string expression, CompileFlags flags)
        { 
			if(expression == null) return null;
            return ExpressionCompiler.Compile(expression, 0, expression.Length - 1, flags);
        }
		
		/// <summary>
		/// Rewrites a Format call with an unquoted argument into a quoted format string in braces,
		/// e.g. Format(abc) becomes Format("{abc}"). The captured argument needs at least three
		/// characters and must not start or end with a double quote. So Format(ab) and Format("x")
		/// are left as they are.
		/// </summary>
		public static string ProcessLegacy(string expression)
        {
			expression = Regex.Replace(expression, "Format\\(([^\"][^\\)]+[^\"])\\)", "Format(\"{$1}\")");
			return expression;
		}
		
        /// <summary>
        /// Core scanner that compiles path[startIndex..endIndex], both ends inclusive. Nested
        /// constructs are compiled from sub-ranges of the same string, and i then jumps past
        /// whatever the helper consumed. It throws on unterminated literals, bad numbers, a
        /// misplaced '(' or an unknown function.
        /// </summary>
        internal static ExpressionPart Compile(string path, int startIndex, int endIndex, CompileFlags flags)
        {
			
            // The test looks at the entire path string, not only the startIndex..endIndex range.
            // So only an input that is a single dot, ignoring surrounding whitespace,
            // short-circuits to SelfPart.
            if (path.Trim().Equals("."))
            {
                return new SelfPart();
            }

            // Characters of the operand being read; emptied each time AddPart classifies them.
            StringBuilder sbPart = new StringBuilder();
            // Operand under construction. Adjacent parts such as a.b, x[0] or f(y) are merged here
            // into a PartList until a final AddPart moves the operand to postFixList.
            ExpressionPart currentPart = null;

            // Operands and operators in postfix order, consumed by SolvePostFix.
            List<ExpressionPart> postFixList = new List<ExpressionPart>();
            // Operators waiting for the shunting-yard step.
            Stack<OperationPart> s = new Stack<OperationPart>();
			
			
			int i = startIndex;
			bool isNumber = false;
			bool isFloatingPoint = false;
            // True at the start of an operand. There a digit, '-' or '.' begins a number, and '('
            // opens a bracket rather than rejecting it.
            bool newExpression = true;
			bool inString = false;
			bool inChar =false;
			// Set right after a member-access dot so the next characters are not taken as a
			// number.
			bool isDot = false;
			// Set by a leading '#' in a switch-case compile; the next flushed text becomes an
			// IndicatorPart.
			bool isIndicator = false;
			bool isEscaping = false;
			// Closing delimiter of the open string: a double quote, or a single quote while a
			// legacy single-quoted string is open.
			char stringEndChar = '"';
			
			
			
			// Clears the number and dot state after a token. newExpression can only be raised
			// here, never lowered: true (after an operator) starts a new operand, while false
			// keeps the current value.
			Action<bool> ResetInfo = (bool isNewExpression)=>{
				newExpression=isNewExpression || newExpression;
				isNumber = false;
    			isFloatingPoint = false;
    			isDot = false;
			};
			
			// Appends a finished part to the current operand. The first part becomes currentPart,
			// the second wraps both in a PartList, and later ones join that list. Null is ignored,
			// so an empty buffer passes through harmlessly.
			Action<ExpressionPart> AddNewPart = (nextPart)=>{
				if(nextPart == null) return;
					if(currentPart is PartList)
					{
						(currentPart as PartList).AddSubPart(nextPart);
					}
					else if(currentPart == null)
					{
						currentPart = nextPart;
					}
					else
					{
						PartList pl = new PartList();
						pl.AddSubPart(currentPart);
						pl.AddSubPart(nextPart);
						currentPart = pl;
					}
			};
			
			
			// Classifies the buffered text and appends the result to currentPart. With final true
			// the whole operand moves to postFixList; this happens at whitespace, before an
			// operator and at the end. Member dots, indexers and literal ends pass false, so the
			// chain keeps growing.
			Action<bool> AddPart = (bool final)=>{
					ExpressionPart part = null;
                    String partText = sbPart.ToString();
                    sbPart.Clear();


                    if (isIndicator)
                    {
                        part = new IndicatorPart() { Value = partText };
						isIndicator = false;
                    }
					else if(inString)
                    {
                        part = new LiteralPart() { Value = partText };
                    }
                     else if (partText.Length > 0)
                    {
                         // Character literals hold exactly one character; an empty pair of single
                         // quotes produces no part at all.
                         if(inChar)
						{
							part = new LiteralPart(){Value = partText[0]};
						}
						else if (partText.Equals("true") || partText.Equals("false"))
                        {
                            part = new LiteralPart() { Value = partText.Equals("true") };
                        }
                        else if (partText.Equals("null"))
                        {
                            part = new NullPart();
                        }
                        else if (isNumber)
                        {
                            try
                            {
                                if (partText.Equals("."))
                                {
                                    part = new SelfPart();
                                }
                                else
                                {
                                    object value = 0;
                                    // Only a lowercase f or d suffix switches to floating point
                                    // here. The parses below also accept uppercase once a decimal
                                    // point has already set isFloatingPoint, e.g. 2.5F.
                                    if (partText.EndsWith("f") || partText.EndsWith("d"))
                                    {
                                        isFloatingPoint = true;
                                    }

                                    if (isFloatingPoint)
                                    {
                                        // Examples: 2.5f gives float 2.5, 2.5D gives double 2.5,
                                        // and plain 2.5 gives double 2.5. All are parsed with the
                                        // invariant culture, so '.' is the decimal separator.
                                        if (partText.EndsWith("f") || partText.EndsWith("F")) value = float.Parse(partText.Substring(0, partText.Length - 1), CultureInfo.InvariantCulture);
                                        else if (partText.EndsWith("d") || partText.EndsWith("D")) value = double.Parse(partText.Substring(0, partText.Length - 1), CultureInfo.InvariantCulture);
                                        else value = double.Parse(partText, CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        // Integers: 10L gives long 10 and 10 gives int 10, both
                                        // parsed with the current culture. A value outside the
                                        // target range raises OverflowException, which is
                                        // rewrapped below.
                                        if (partText.EndsWith("l") || partText.EndsWith("L")) value = long.Parse(partText.Substring(0, partText.Length - 1));
                                        else value = int.Parse(partText);
                                    }
                                    part = new LiteralPart() { Value = value };
                                }
                            }
                            catch (FormatException ex)
                            {
                                // Both kinds of parse failure surface as
                                // BadNumericLiteralException carrying the offending text, e.g.
                                // 1.2.3 or 99999999999.
                                throw new BadNumericLiteralException(partText, ex);
                            }
                            catch(OverflowException ex)
                            {
                                throw new BadNumericLiteralException(partText, ex);
                            }
                        }
                        else
                        {
                            // Any other non-empty text becomes a PropertyPart with that name.
                            part = new PropertyPart() { PropertyName = partText };
                        }
                    }
                    AddNewPart(part);
					
                    if (final && currentPart != null)
                    {
                        postFixList.Add(currentPart);
                        currentPart = null;
                    }
        
                    isDot = false;
			};
			
	
			
			// One character per pass. A leading '#' indicator is tested first, then quoting and
			// escaping, then numbers, then operators, then structural characters.
			while(i <= endIndex) {
				char current = path[i];
				String op = null;
				// The '#' itself is not buffered; IndicatorPart adds it back when resolved.
				if(flags.SwitchCasePart && newExpression && current == '#')
				{
					isIndicator = true;
				}
				else if(((current == stringEndChar && !inChar) || (flags.LegacyMode && current == '\'' &&  (!inString || stringEndChar == '\''))) && !isEscaping)
				{
					newExpression = false;
					isNumber = false;
					isFloatingPoint = false;
					if(current=='\'') stringEndChar = '\'';
					if(inString)
					{
						// Flushed before inString flips, so AddPart still sees inString and makes
						// a string literal. The literal is chained into the operand, not
						// finalized.
						AddPart(false);
                    	ResetInfo(false);
						stringEndChar = '"';
					}
					inString = !inString;
				}
				else if(inString && !inChar)
				{
					newExpression = false;
					// The backslash is dropped and the next character is copied unchanged. So
					// backslash-quote yields a quote, a double backslash yields one backslash, and
					// letters are not translated.
					if(current == '\\' && !isEscaping)
					{
						isEscaping = true;
					}
					else
					{
						sbPart.Append(current);
						isEscaping = false;
					}
				}
				else if(current=='\'' && !isEscaping && !inString)
				{
					newExpression = false;
					isNumber = false;
					isFloatingPoint = false;
					if(inChar)
					{
						AddPart(false);
                    	ResetInfo(false);
					}
					inChar = !inChar;
				}
				else if(inChar && !inString)
				{
					newExpression = false;
					if(current == '\\' && !isEscaping)
					{
						isEscaping = true;
					}
					else
					{
						// A second character before the closing quote throws
						// BadCharacterLiteralException with the text read so far.
						if(sbPart.Length<1)
						{
							sbPart.Append(current);
						}
						else
						{
							throw new BadCharacterLiteralException(sbPart.ToString());
						}
						isEscaping = false;
					}
				}
				else if(!inString && !inChar)
                {
                    // Whitespace finalizes the operand only when text is pending.
                    if (Char.IsWhiteSpace(current))
                    {
                        if (sbPart.Length > 0) AddPart(true);
                        ResetInfo(false);
                    }
                    else if (newExpression && !isDot && (Char.IsNumber(current) || current == '-' || current=='.'))
                    {
                        newExpression = false;
                        isNumber = true;
                        isFloatingPoint = current == '.';
                        sbPart.Append(current);
                    }
                    else if (isNumber && !isDot && (Char.IsNumber(current) || (current == '.' && !isFloatingPoint)))
                    {
                        if (current == '.') isFloatingPoint = true;
                        sbPart.Append(current);
                    }
                    else if (!string.IsNullOrEmpty(op = OperatorsList.BinaryOperators.ContainsKey(current.ToString() ?? "")? current.ToString() : null))
                    {
						// The pending operand is finalized first so that it precedes the operator
						// in postfix order.
						AddPart(true);
                        // Legacy mode looks '%' up under the key "#".
                        if(flags.LegacyMode && op=="%") op="#";
                        OperationPart operation = new OperationPart() { Operator = OperatorsList.BinaryOperators[op]};

                        // Pops operators of equal or higher precedence first, which makes equal
                        // precedence left-associative. So a op b op c becomes postfix a b op c op,
                        // i.e. (a op b) op c.
                        while (s.Count > 0 && s.Peek().Operator.Precedence >= operation.Operator.Precedence)
                        {
                            OperationPart parsedOperation = s.Pop();
                            postFixList.Add(parsedOperation);
                        }

                        s.Push(operation);
                        // Marks a new operand so that a following '-' or digit is read as a
                        // number.
                        ResetInfo(true);
                    }
                    else
                    {
                        switch (current)
                        {
                            case '{' :
                            {
                                // Text before '{' is chained into currentPart, and that whole
                                // operand becomes the switch subject. currentPart is then cleared
                                // so the SwitchCasePart takes its place.
                                AddPart(false);
								int startSwitch;
								ExpressionPart prevPart = currentPart;
                                currentPart = null;
								AddNewPart(ParseSwitchCasePart(path, i, out startSwitch, prevPart,flags));
								
                                AddPart(false);
                                ResetInfo(false);
								
								// i lands on the index the helper reported, and the loop's i++
								// steps past it; the '(' and '[' cases work the same way.
								i=startSwitch;
                                newExpression = false;
                                break;
                            }
                            case '(' :
                            {
                                // Buffered text before '(' is a function name. The call is chained
                                // like any other part, so a.F(x) becomes PartList[a, F(x)].
                                if (sbPart.Length > 0)
                                {
									int startFunctionCall;
                                    ExpressionPart nextPart = null;
									nextPart= ParseFunctionCallPart(path, i, out startFunctionCall, sbPart.ToString(),flags);
                                    sbPart.Clear();
									
                                    AddNewPart(nextPart);
									i = startFunctionCall;
                                }
                                else
                                {
                                    // With no name, '(' opens a bracketed sub-expression only at
                                    // the start of an operand; anywhere else it throws.
                                    if (newExpression)
                                    {
										int startBracket;
                                        AddNewPart(ParseBracketPart(path, i, out startBracket,flags));
										i = startBracket;
                                    }
                                    else
                                    {
                                        throw new BadExpressionException("Found '(' where expected property");
                                    }
                                }

                                newExpression = false;
                                break;
                            }
							case '[':
							{
                        		newExpression = false;
								// Flushes a pending name without finalizing, so items[0] becomes
								// PartList[items, indexer].
								if(sbPart.Length > 0) AddPart(false);
								int startIndexer;
								AddNewPart(ParseIndexerPart(path, i,out startIndexer,flags));
								ResetInfo(false);
								i   =startIndexer;
								break;
							}
                            case '.':
                            {
                    			// Outside a number, '.' separates members: the name before it is
                    			// chained, and isDot keeps what follows from being parsed as a
                    			// number. Inside a number the dot is buffered, so 1.2.3 reaches
                    			// the parser and fails.
                    			if(!isNumber && !isFloatingPoint)
                    			{
                                    if (sbPart.Length > 0) AddPart(false);
                                    isDot = true;
                                    newExpression = false;
                    			}
                    			else
                    			{
                                    sbPart.Append(current);
                                    newExpression = false;
                    			}
                                break;
                            }
                            default:
                            {
                                // Letters and any character without a rule of its own are buffered
                                // as part of a name or a number suffix.
                                sbPart.Append(current);
                                newExpression = false;
                                break;
                            }
                        }
                    }
                }
				i++;
            }

			// Reaching the end with an open literal throws.
			if(inString)
			{
				throw new UnterminatedStringLiteralException();
			}
			if(inChar)
			{
				throw new UnterminatedCharacterLiteralException();
			}
			
            // Flushes the last operand, then drains the remaining operators in stack order.
            AddPart(true);

            
            while (s.Count > 0) postFixList.Add(s.Pop());

            
            ExpressionPart result = ExpressionCompiler.SolvePostFix(postFixList);
			// In legacy mode a bare name inside an indexer is a string key, so [Name] becomes the
			// literal "Name" instead of a property lookup.
			if((result is PropertyPart) && flags.IndexerPart && flags.LegacyMode)
			{
				result = new LiteralPart(){Value = (result as PropertyPart).PropertyName};
			}
			// Bracket compiles are wrapped so that ParseBracketPart can cast the result. Because
			// flags are copied, nested compiles inherit BracketPart too.
			if(flags.BracketPart)
			{
				BracketPart container = new BracketPart(); 
				container.AddSubPart(result);
				return container;
			}
			else
			{
            	return result;
			}
        }

        /// <summary>
        /// Operands are pushed. Each OperationPart pops its right operand, then its left, stores
        /// both and is pushed back. Postfix a b op1 c op2 yields op2(op1(a, b), c). An operator
        /// with fewer than two operands beneath it makes Stack.Pop throw InvalidOperationException.
        /// </summary>
        static ExpressionPart SolvePostFix(List<ExpressionPart> postFixList)
        {
            Stack<ExpressionPart> s = new Stack<ExpressionPart>();

            foreach (ExpressionPart part in postFixList)
            {
                if (!(part is OperationPart))
                {
                    s.Push(part);
                    continue;
                }

                OperationPart operation = part as OperationPart;
                operation.Parameter2 = s.Pop();
                operation.Parameter1 = s.Pop();
                s.Push(operation);
            }

            return s.Peek();
        }

        /// <summary>
        /// Compiles the text strictly between '(' and the end index reported by
        /// Utils.MarkEnclosure, with BracketPart set so that Compile returns a BracketPart.
        /// BracketEnded then makes the bracket refuse further sub-parts.
        /// </summary>
        static BracketPart ParseBracketPart(string path, int startIndex, out int endIndex, CompileFlags flags)
        {
            endIndex = startIndex;
            
            Utils.MarkEnclosure(path, startIndex, '(', ')', out endIndex);

            BracketPart bracketPart = (BracketPart)Compile(path, startIndex+ 1, endIndex- 1, new CompileFlags(flags){BracketPart = true});
            bracketPart.BracketEnded = true;
            return bracketPart;

        }
        
        /// <summary>
        /// Splits the arguments with Utils.SplitEnclosure on ',' and lets the chosen function
        /// compile its own parameters with the caller's flags. Ordinary functions win. Aggregate
        /// functions are found only when AggregationSection is set, so using one elsewhere throws
        /// UnknownFunctionException.
        /// </summary>
        static ExpressionPart ParseFunctionCallPart(string path, int startIndex, out int endIndex, string functionName,CompileFlags flags)
        {
            
            List<string> functionParams = Utils.SplitEnclosure(path, startIndex, '(', ')',out endIndex, ',');


            if (FunctionsList.ExpressionFunctions.ContainsKey(functionName))
            {
                FunctionCallPart part = new FunctionCallPart(){
                    Function = FunctionsList.ExpressionFunctions[functionName]
                };

                part.Parameters = part.Function.CompileParameters(functionParams, flags);

                return part;
            }
            else if (flags.AggregationSection && FunctionsList.AggregateFunctions.ContainsKey(functionName))
            {
                AggregateFunctionCallPart part = new AggregateFunctionCallPart()
                {
                    Function = FunctionsList.AggregateFunctions[functionName]
                };

                part.Parameters = part.Function.CompileParameters(functionParams, flags);

                return part;
            }
            else
            {
                throw new UnknownFunctionException(functionName);
            }

        }
        
		/// <summary>
		/// Compiles the enclosed index with IndexerPart set, which enables the legacy
		/// bare-name-as-key rule in Compile.
		/// </summary>
		static IndexerPart ParseIndexerPart(string path, int startIndex, out int endIndex, CompileFlags flags)
        {
			IndexerPart part = new IndexerPart();

            Utils.MarkEnclosure(path, startIndex, '[', ']',out endIndex);
			part.IndexerExpression = Compile(path, startIndex+1, endIndex-1,new CompileFlags(flags){IndexerPart = true});
            return part;
		}
		
		/// <summary>
		/// The part before '{' is the switch subject. Utils.BuildSwitchCase parses the block with
		/// SwitchCasePart set, the flag that lets a leading '#' be read as an indicator.
		/// </summary>
		static SwitchCasePart ParseSwitchCasePart(string path, int startIndex, out int endIndex, ExpressionPart expression, CompileFlags flags)
        {
			SwitchCasePart part = new SwitchCasePart();

            part.Expression = expression;
			part.SwitchData = Utils.BuildSwitchCase(path, startIndex,out endIndex,new CompileFlags(flags){SwitchCasePart = true});
            return part;
		}
		
		/// <summary>
		/// Options steering a compile. The copy constructor lets each nested compile start from its
		/// parent's flags and add one more, so a flag once set stays set at every deeper level.
		/// </summary>
		public class CompileFlags
		{
			public bool LegacyMode{get;set;}
			public bool AggregationSection{get;set;}
			public bool BracketPart{get;set;}
			public bool IndexerPart{get;set;}
			public bool SwitchCasePart{get;set;}
			
			public CompileFlags(){}
			public CompileFlags(CompileFlags original)
			{
				LegacyMode = original.LegacyMode;
				AggregationSection = original.AggregationSection;
				BracketPart = original.BracketPart;
				IndexerPart = original.IndexerPart;
				SwitchCasePart = original.SwitchCasePart;
			}
		}
    }
}
