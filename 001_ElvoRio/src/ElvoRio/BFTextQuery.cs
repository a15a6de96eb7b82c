/*
 * Parses a plain-text search query into tokens, reorders them into postfix form and tests lines of
 * text against them; in regex mode the query is used directly as a pattern instead. UpdateQuery
 * drives the whole path: the nested GrammarNazi parser produces infix QueryTokens with implicit
 * operators, and InitRegex prepares word-boundary regexes. ShuntingYard then fills PostFixQuery,
 * BuildRegExHighlight derives a highlight pattern, and UpdateDescription writes a readable
 * summary. IsMatch evaluates PostFixQuery with a stack, folding terms into TrueToken or FalseToken
 * as operators consume them. The case setting is held in SettingsCompareString and
 * SettingsCompareRegEx and shared by every matching path. A failed parse leaves the object empty
 * with Error set, so IsQueryLoaded is false and IsMatch accepts every line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ElvoRio;

namespace ElvoRio
{
	public class BFTextQuery
	{
		/// <summary>
		/// True whenever UpdateQuery caught an exception and stored its message.
		/// </summary>
		public bool IsError => !string.IsNullOrEmpty(Error);

		/// <summary>
		/// Built from the raw pattern in regex mode or from the postfix terms in text mode.
		/// GetFirstMatch and GetMatches prefer it over RegExQuery.
		/// </summary>
		public Regex RegExHighlight { get; private set; }

		public string Description { get; private set; } = "";

		/// <summary>
		/// Prepended to every line that UpdateDescription writes, such as a bullet string.
		/// </summary>
		public string ListPrefixString = "";

		/// <summary>
		/// Set before anything else in UpdateQuery, so it keeps the text of a query that failed to
		/// parse.
		/// </summary>
		public string QueryRAW { get; private set; } = "";

		private string Error = "";

		/// <summary>
		/// Evaluation stack for IsMatch. It is an instance field, so it is cleared at the start of
		/// every multi-term evaluation rather than created per call.
		/// </summary>
		private readonly Stack<QueryToken> NonOperator = new Stack<QueryToken>();

		/// <summary>
		/// Output of ShuntingYard. A non-empty list is what marks a text query as loaded.
		/// </summary>
		private readonly List<QueryToken> PostFixQuery = new List<QueryToken>();

		/// <summary>
		/// Parser output, kept only for InFixQueryDebug. Evaluation uses PostFixQuery.
		/// </summary>
		private readonly List<QueryToken> InFixQuery = new List<QueryToken>();

		/// <summary>
		/// Non-null only in regex mode. When it is set, it takes priority over PostFixQuery in
		/// IsMatch and UpdateDescription.
		/// </summary>
		private Regex RegExQuery;

		private bool IsCaseSensitive;

		/// <summary>
		/// These defaults match the case-insensitive state. UpdateQuery overwrites both on every
		/// call.
		/// </summary>
		private StringComparison SettingsCompareString = StringComparison.OrdinalIgnoreCase;

		private RegexOptions SettingsCompareRegEx = RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline;

		/// <summary>
		/// Precedence runs not 3, and 2, or 1. "(" has 0, so in ShuntingYard no incoming operator
		/// pops past an open parenthesis. Parser tokens share these Operator instances.
		/// </summary>
		private readonly Dictionary<string, Operator> Operators = new Dictionary<string, Operator>
		{
			{
				"not",
				new Operator(isRightAssociative: true, 3)
			},
			{
				"and",
				new Operator(isRightAssociative: false, 2)
			},
			{
				"or",
				new Operator(isRightAssociative: false, 1)
			},
			{
				"(",
				new Operator(isRightAssociative: false, 0)
			}
		};

		/// <summary>
		/// Result token pushed by the Process methods. Its contents are the marker that QueryToken
		/// flags as IsTrue and that StringToBool accepts. MatchCount -1 keeps it out of the
		/// counted-term path.
		/// </summary>
		private readonly QueryToken TrueToken = new QueryToken("---||:||:true:|||:||-:--", -1, QueryToken.EqualityModifierTypeEnum.None);

		/// <summary>
		/// Result token whose contents QueryToken flags as IsFalse. StringToBool returns false for
		/// it.
		/// </summary>
		private readonly QueryToken FalseToken = new QueryToken("---||:||:|:false:|||:||-:--", -1, QueryToken.EqualityModifierTypeEnum.None);

		/// <summary>
		/// The same literals appear inline in UpdateDescription, QueryToken and StringToBool, so
		/// editing a constant here does not change those uses.
		/// </summary>
		private const string True = "---||:||:true:|||:||-:--";

		private const string False = "---||:||:|:false:|||:||-:--";

		private const string TrueOR = "+_+__++++_::+_::::true_)_+_++____+:::::";

		private const string FalseOR = "+_+__++++_::+_::::false_)_+_++____+:::::";

		private const string TrueBoundary = "---||:||:true:boundary:|||:||-:--";

		private const string FalseBoundary = "---||:||:false:boundary:|||:||-:--";

		private const string TrueEquals = "---||:||:true:equals:|||:||-:--";

		private const string FalseEquals = "---||:||:|:false:equals:|||:||-:--";

		private const string TrueOREquals = "+_+__++++_::+_::::true:equals:_)_+_++____+:::::";

		private const string FalseOREquals = "+_+__++++_::+_::::false:equals:_)_+_++____+:::::";

		private const string TrueORBoundary = "+_+__++++_::+_::::true:boundary:_)_+_++____+:::::";

		private const string FalseORBoundary = "+_+__++++_::+_::::false:boundary:_)_+_++____+:::::";

		/// <summary>
		/// The prefix is set before UpdateQuery because UpdateQuery's finally calls
		/// UpdateDescription, which reads ListPrefixString.
		/// </summary>
		public BFTextQuery(string query, bool isQueryRegExPattern, bool isCaseSensitive, string listPrefixString)
		{
			ListPrefixString = listPrefixString;
			UpdateQuery(query, isQueryRegExPattern, isCaseSensitive);
		}

		/// <summary>
		/// Rebuilds all query state. An empty query returns early and leaves nothing loaded. A null
		/// query throws at the Length check, and the catch records that as Error like any parse
		/// failure.
		/// </summary>
		public void UpdateQuery(string query, bool isQueryRegExPattern, bool isCaseSensitive)
		{
			try
			{
				QueryRAW = query;
				// Reset also clears IsCaseSensitive, so the flag can only be assigned after it.
				Reset();
				IsCaseSensitive = isCaseSensitive;
				if (IsCaseSensitive)
				{
					SettingsCompareString = StringComparison.Ordinal;
					SettingsCompareRegEx = RegexOptions.Compiled | RegexOptions.Singleline;
				}
				else
				{
					SettingsCompareString = StringComparison.OrdinalIgnoreCase;
					SettingsCompareRegEx = RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline;
				}
				RegExQuery = null;
				RegExHighlight = null;
				if (query.Length == 0)
				{
					return;
				}
				if (isQueryRegExPattern)
				{
					// In regex mode both regexes come from the same pattern, so highlighting marks
					// exactly what IsMatch accepts.
					if (!BFRegEx.IsPatternValid(query))
					{
						throw new Exception("RegEx Pattern is Invalid: " + query);
					}
					RegExQuery = new Regex(query, SettingsCompareRegEx);
					RegExHighlight = new Regex(query, SettingsCompareRegEx);
					BFLog.Write("Updated [REG]: " + ToString(), BFPublicEnums.BFLogModeEnum.Info, BFPublicEnums.BFLogLevelEnum.L1_Important);
					return;
				}
				// A parse failure is rethrown so that it reaches the same catch path as every
				// other error.
				if (!new GrammarNazi(this).Parse(query, out List<QueryToken> inFixQuery, out string error))
				{
					throw new Exception(error);
				}
				foreach (QueryToken item in inFixQuery)
				{
					// InitRegex only acts on boundary terms, compiling each term's regex with the
					// query's case setting.
					item.InitRegex(isCaseSensitive);
				}
				// AddRange copies the parser's list, which is the parser's own Tokens instance.
				InFixQuery.AddRange(inFixQuery);
				ShuntingYard(InFixQuery);
				BuildRegExHighlight();
			}
			catch (Exception ex)
			{
				// Reset discards any partial postfix or regex state so IsQueryLoaded becomes
				// false. Error is assigned after it because Reset clears Error.
				BFLog.Write("BFTextQuery", "UpdateQuery", ex);
				Reset();
				Error = ex.Message;
			}
			finally
			{
				// Runs after success, an empty query, regex mode and failure alike, so Description
				// always reflects the current state.
				UpdateDescription();
			}
		}

		private void Reset()
		{
			IsCaseSensitive = false;
			PostFixQuery.Clear();
			InFixQuery.Clear();
			Description = "";
			Error = "";
			RegExQuery = null;
			RegExHighlight = null;
		}

		/// <summary>
		/// User-facing phrases. UpdateDescription swaps them in for marker strings, and
		/// QueryToken.ToString and the parser errors format them.
		/// </summary>
		private static string Text_MustContain = "Must Contain:";

		private static string Text_MustNotContain = "Must Not Contain:";

		private static string Text_MayContain = "May Contain:";

		private static string Text_MayNotContain = "May Not Contain:";

		private static string Text_MustEqual = "Must Equal:";

		private static string Text_MustNotEqual = "Must Not Equal:";

		private static string Text_MustHave = "Must Have the Word:";

		private static string Text_MustNotHave = "Must Not Have the Word:";

		private static string Text_MayEqual = "May Equal:";

		private static string Text_MayNotEqual = "May Not Equal:";

		private static string Text_MayHave = "May Have the Word:";

		private static string Text_MayNotHave = "May Not Have the Word:";

		private static string Text_CaseSensitive = "Case Sensitive:";

		private static string Text_Time = "one time";

		/// <summary>
		/// Takes the match count. The parser error texts below take a 1-based position computed as
		/// Position + 1.
		/// </summary>
		private static string Text_Times = "{0} times";

		private static string Text_BracketMismatch = "Error: Bracket Mismatch." + Environment.NewLine + "Please close your brackets or wrap your query in quotes.";

		private static string Text_ExpectedQuote = "Error: Expected '\"' at position {0}." + Environment.NewLine + "Please make sure to escape '\"' characters.";

		private static string Text_EscapeCharAtEnd = "Error: Escape Character '\\' found at end of query." + Environment.NewLine + "Please escape or remove the character.";

		private static string Text_InvalidChar = "Error: Invalid character '{0}' at position {1}." + Environment.NewLine + "Please wrap in quotes.";

		private static string Text_ExpectedMatchCountChar = "Error: Expected '}' at position {0}." + Environment.NewLine + "Please close your brackets or wrap your query in quotes.";

		private static string Text_InvalidDigit = "Error: Invalid digit at position {0}." + Environment.NewLine + "Digits must be positive and contain only numeric characters.";

		/// <summary>
		/// Shown first in Description when any boundary term contains characters outside \w.
		/// Matching still proceeds with that term.
		/// </summary>
		private static string Text_InvalidWordBoundary = "Warning: Invalid Characters." + Environment.NewLine + "Only letters and numbers are supported by the word boundary match modifier.";

		/// <summary>
		/// Builds Description in priority order: error text, then the regex, then empty when
		/// nothing is loaded, then a per-term summary. The finally trims the trailing newline left
		/// by the last list line.
		/// </summary>
		public void UpdateDescription()
		{
			try
			{
				Description = "";
				Stack<QueryToken> stack = new Stack<QueryToken>();
				List<string> list = new List<string>();
				string text = "";
				// When case-sensitive, a header line starts the list.
				string text2 = (IsCaseSensitive ? (ListPrefixString + Text_CaseSensitive + Environment.NewLine) : "");
				if (Error.Length > 0)
				{
					Description = Error;
					return;
				}
				if (RegExQuery != null)
				{
					Description = "RegEx: " + RegExQuery?.ToString();
					return;
				}
				if (!IsQueryLoaded)
				{
					Description = "";
					return;
				}
				foreach (QueryToken item in PostFixQuery)
				{
					if (item.MatchModifierType == QueryToken.EqualityModifierTypeEnum.Boundary && !item.IsValidWord)
					{
						Description = Text_InvalidWordBoundary + Environment.NewLine + Environment.NewLine;
						break;
					}
				}
				// One term: a single Must line chosen by its modifier. Counted terms also take
				// this branch and print their count through ToString.
				if (PostFixQuery.Count == 1 && !PostFixQuery[0].IsOperator)
				{
					switch (PostFixQuery[0].MatchModifierType)
					{
					case QueryToken.EqualityModifierTypeEnum.None:
						Description = Description + ListPrefixString + Text_MustContain + " " + PostFixQuery[0]?.ToString();
						break;
					case QueryToken.EqualityModifierTypeEnum.Boundary:
						Description = Description + ListPrefixString + Text_MustHave + " " + PostFixQuery[0]?.ToString();
						break;
					case QueryToken.EqualityModifierTypeEnum.Exact:
						Description = Description + ListPrefixString + Text_MustEqual + " " + PostFixQuery[0]?.ToString();
						break;
					}
					return;
				}
				// Two tokens, as "-a" gives the term a then NOT, are described as a single Must
				// Not line.
				if (PostFixQuery.Count == 2)
				{
					switch (PostFixQuery[0].MatchModifierType)
					{
					case QueryToken.EqualityModifierTypeEnum.None:
						Description = Description + ListPrefixString + Text_MustNotContain + " " + PostFixQuery[0]?.ToString();
						break;
					case QueryToken.EqualityModifierTypeEnum.Boundary:
						Description = Description + ListPrefixString + Text_MustNotHave + " " + PostFixQuery[0]?.ToString();
						break;
					case QueryToken.EqualityModifierTypeEnum.Exact:
						Description = Description + ListPrefixString + Text_MustNotEqual + " " + PostFixQuery[0]?.ToString();
						break;
					}
					return;
				}
				// General case: walks the postfix list, pushing terms and tracking in text either
				// the previous operator's contents or the last term's ToString. Each operator pops
				// terms into list lines prefixed with markers that the loop at the end swaps for
				// phrases. Lines come out in pop order, so "a b" (postfix a b OR) yields May
				// Contain: b, then May Contain: a.
				foreach (QueryToken item2 in PostFixQuery)
				{
					if (!item2.IsOperator)
					{
						stack.Push(item2);
						text = item2.ToString();
						continue;
					}
					switch (item2.OperatorType)
					{
					case OperatorTypeEnum.AND:
						// An AND directly after an OR in postfix pops only one remaining term, as
						// a Must line.
						if (text.Equals("or", StringComparison.OrdinalIgnoreCase))
						{
							if (stack.Count <= 0)
							{
								break;
							}
							QueryToken queryToken3 = stack.Pop();
							switch (queryToken3.MatchModifierType)
							{
							case QueryToken.EqualityModifierTypeEnum.None:
								list.Add("---||:||:true:|||:||-:-- " + queryToken3);
								break;
							case QueryToken.EqualityModifierTypeEnum.Boundary:
								list.Add("---||:||:true:boundary:|||:||-:-- " + queryToken3);
								break;
							case QueryToken.EqualityModifierTypeEnum.Exact:
								list.Add("---||:||:true:equals:|||:||-:-- " + queryToken3);
								break;
							}
							break;
						}
						// Otherwise up to two terms are popped, each as a Must line chosen by its
						// modifier.
						for (int num = 0; num < 2 && stack.Count != 0; num++)
						{
							if (stack.Count <= 0)
							{
								continue;
							}
							QueryToken queryToken2 = stack.Pop();
							switch (queryToken2.MatchModifierType)
							{
							case QueryToken.EqualityModifierTypeEnum.None:
								list.Add("---||:||:true:|||:||-:-- " + queryToken2);
								break;
							case QueryToken.EqualityModifierTypeEnum.Boundary:
								list.Add("---||:||:true:boundary:|||:||-:-- " + queryToken2);
								break;
							case QueryToken.EqualityModifierTypeEnum.Exact:
								list.Add("---||:||:true:equals:|||:||-:-- " + queryToken2);
								break;
							}
						}
						// After a NOT, the last two lines are rewritten from May Not markers to
						// Must Not markers. For "a -b" (postfix a b NOT AND), NOT first adds a May
						// Not line for b, AND adds a Must line for a, and this step turns b's line
						// into Must Not Contain.
						if (text.Equals("not", StringComparison.OrdinalIgnoreCase))
						{
							for (int num2 = list.Count - 2; num2 >= 0 && num2 < list.Count; num2++)
							{
								list[num2] = list[num2].Replace("+_+__++++_::+_::::false_)_+_++____+:::::", "---||:||:|:false:|||:||-:--").Replace("+_+__++++_::+_::::false:equals:_)_+_++____+:::::", "---||:||:|:false:equals:|||:||-:--")
									.Replace("+_+__++++_::+_::::false:boundary:_)_+_++____+:::::", "---||:||:false:boundary:|||:||-:--");
							}
						}
						break;
					case OperatorTypeEnum.OR:
						// An OR directly after an AND pops one term as a May line. Otherwise up to
						// two terms are popped as May lines.
						if (text.Equals("and", StringComparison.OrdinalIgnoreCase))
						{
							if (stack.Count <= 0)
							{
								break;
							}
							QueryToken queryToken5 = stack.Pop();
							switch (queryToken5.MatchModifierType)
							{
							case QueryToken.EqualityModifierTypeEnum.None:
								list.Add("+_+__++++_::+_::::true_)_+_++____+::::: " + queryToken5);
								break;
							case QueryToken.EqualityModifierTypeEnum.Boundary:
								list.Add("+_+__++++_::+_::::true:boundary:_)_+_++____+::::: " + queryToken5);
								break;
							case QueryToken.EqualityModifierTypeEnum.Exact:
								list.Add("+_+__++++_::+_::::true:equals:_)_+_++____+::::: " + queryToken5);
								break;
							}
							break;
						}
						for (int num3 = 0; num3 < 2 && stack.Count != 0; num3++)
						{
							if (stack.Count <= 0)
							{
								continue;
							}
							QueryToken queryToken4 = stack.Pop();
							switch (queryToken4.MatchModifierType)
							{
							case QueryToken.EqualityModifierTypeEnum.None:
								list.Add("+_+__++++_::+_::::true_)_+_++____+::::: " + queryToken4);
								break;
							case QueryToken.EqualityModifierTypeEnum.Boundary:
								list.Add("+_+__++++_::+_::::true:boundary:_)_+_++____+::::: " + queryToken4);
								break;
							case QueryToken.EqualityModifierTypeEnum.Exact:
								list.Add("+_+__++++_::+_::::true:equals:_)_+_++____+::::: " + queryToken4);
								break;
							}
						}
						break;
					case OperatorTypeEnum.NOT:
						// A NOT following an OR turns the last two May lines into May Not lines,
						// and one following an AND turns Must lines into Must Not lines. Otherwise
						// it pops its single term as a May Not line.
						if (text.Equals("or", StringComparison.OrdinalIgnoreCase))
						{
							for (int num4 = list.Count - 2; num4 >= 0 && num4 < list.Count; num4++)
							{
								if (list[num4].Contains("+_+__++++_::+_::::true_)_+_++____+:::::"))
								{
									list[num4] = list[num4].Replace("+_+__++++_::+_::::true_)_+_++____+:::::", "+_+__++++_::+_::::false_)_+_++____+:::::").Replace("+_+__++++_::+_::::true:equals:_)_+_++____+:::::", "+_+__++++_::+_::::false:equals:_)_+_++____+:::::").Replace("+_+__++++_::+_::::true:boundary:_)_+_++____+:::::", "+_+__++++_::+_::::false:boundary:_)_+_++____+:::::");
								}
							}
						}
						else if (text.Equals("and", StringComparison.OrdinalIgnoreCase))
						{
							for (int num5 = list.Count - 2; num5 >= 0 && num5 < list.Count; num5++)
							{
								if (list[num5].Contains("---||:||:true:|||:||-:--"))
								{
									list[num5] = list[num5].Replace("---||:||:true:|||:||-:--", "---||:||:|:false:|||:||-:--").Replace("---||:||:true:equals:|||:||-:--", "---||:||:|:false:equals:|||:||-:--").Replace("---||:||:true:boundary:|||:||-:--", "---||:||:false:boundary:|||:||-:--");
								}
							}
						}
						else if (stack.Count > 0)
						{
							QueryToken queryToken = stack.Pop();
							switch (queryToken.MatchModifierType)
							{
							case QueryToken.EqualityModifierTypeEnum.None:
								list.Add("+_+__++++_::+_::::false_)_+_++____+::::: " + queryToken);
								break;
							case QueryToken.EqualityModifierTypeEnum.Boundary:
								list.Add("+_+__++++_::+_::::false:boundary:_)_+_++____+::::: " + queryToken);
								break;
							case QueryToken.EqualityModifierTypeEnum.Exact:
								list.Add("+_+__++++_::+_::::false:equals:_)_+_++____+::::: " + queryToken);
								break;
							}
						}
						break;
					}
					// Operator contents are kept so the next operator can tell which combination
					// it follows.
					text = item2.Contents;
				}
				foreach (string item3 in list)
				{
					// Each marker is replaced by ListPrefixString plus its phrase, and every line
					// ends with a newline.
					text2 = text2 + item3.Replace("---||:||:true:|||:||-:--", ListPrefixString + Text_MustContain).Replace("---||:||:|:false:|||:||-:--", ListPrefixString + Text_MustNotContain).Replace("+_+__++++_::+_::::true_)_+_++____+:::::", ListPrefixString + Text_MayContain)
						.Replace("+_+__++++_::+_::::false_)_+_++____+:::::", ListPrefixString + Text_MayNotContain)
						.Replace("---||:||:true:boundary:|||:||-:--", ListPrefixString + Text_MustHave)
						.Replace("---||:||:false:boundary:|||:||-:--", ListPrefixString + Text_MustNotHave)
						.Replace("---||:||:true:equals:|||:||-:--", ListPrefixString + Text_MustEqual)
						.Replace("---||:||:|:false:equals:|||:||-:--", ListPrefixString + Text_MustNotEqual)
						.Replace("+_+__++++_::+_::::true:equals:_)_+_++____+:::::", ListPrefixString + Text_MayEqual)
						.Replace("+_+__++++_::+_::::false:equals:_)_+_++____+:::::", ListPrefixString + Text_MayNotEqual)
						.Replace("+_+__++++_::+_::::true:boundary:_)_+_++____+:::::", ListPrefixString + Text_MayHave)
						.Replace("+_+__++++_::+_::::false:boundary:_)_+_++____+:::::", ListPrefixString + Text_MayNotHave) + Environment.NewLine;
				}
				Description += text2;
			}
			catch (Exception ex)
			{
				// Any failure leaves Description empty rather than propagating.
				BFLog.Write("BFTextQuery", "UpdateDescription", ex);
				Description = "";
			}
			finally
			{
				Description = Description.Trim();
			}
		}

		/// <summary>
		/// Shunting-yard conversion from infix to postfix. Parentheses are dropped once used, and
		/// higher-precedence operators are emitted first. The flag records whether the last item
		/// was a term. When two terms arrive back to back, as for a"b" where the quote ends the
		/// bare word, an OR is appended after the second term so they act as alternatives.
		/// </summary>
		private void ShuntingYard(List<QueryToken> inFixQuery)
		{
			Stack<QueryToken> stack = new Stack<QueryToken>();
			bool flag = false;
			foreach (QueryToken item in inFixQuery)
			{
				if (item.Contents.Equals("(", StringComparison.OrdinalIgnoreCase))
				{
					stack.Push(item);
					flag = false;
					continue;
				}
				if (item.Contents.Equals(")", StringComparison.OrdinalIgnoreCase))
				{
					// Pops operators back to the matching "(" and then drops both parentheses.
					while (!stack.Peek().Contents.Equals("(", StringComparison.OrdinalIgnoreCase))
					{
						if (stack.Count > 0)
						{
							PostFixQuery.Add(stack.Pop());
						}
					}
					if (stack.Count > 0)
					{
						stack.Pop();
					}
					flag = false;
					continue;
				}
				if (item.IsOperator)
				{
					Operator op = item.Op;
					while (stack.Count > 0)
					{
						Operator op2 = stack.Peek().Op;
						// Stops popping when the incoming operator is right-associative or
						// strictly higher, and is at least as high as the top. For "a b +c" (a OR
						// b AND c), AND (2) does not pop OR (1), giving postfix a b c AND OR. In
						// "--a", the second NOT does not pop the first.
						if ((op.IsRightAccosiative || op.Precidence > op2.Precidence) && op.Precidence >= op2.Precidence)
						{
							break;
						}
						PostFixQuery.Add(stack.Pop());
					}
					stack.Push(item);
					flag = false;
					continue;
				}
				PostFixQuery.Add(item);
				if (flag)
				{
					PostFixQuery.Add(new QueryToken("or", Operators["or"]));
				}
				else
				{
					flag = true;
				}
			}
			// Remaining operators are emitted in stack order once the input is consumed.
			while (stack.Count > 0)
			{
				PostFixQuery.Add(stack.Pop());
			}
		}

		/// <summary>
		/// Runs the postfix list over a string stack. Terms are pushed as escaped text, with
		/// boundary terms wrapped in \b, and AND and OR push nothing. NOT removes what it negates
		/// so negated terms are not highlighted.
		/// </summary>
		private void BuildRegExHighlight()
		{
			try
			{
				if (PostFixQuery.Count == 0)
				{
					return;
				}
				Stack<string> stack = new Stack<string>();
				QueryToken queryToken = new QueryToken("", -1, QueryToken.EqualityModifierTypeEnum.None);
				foreach (QueryToken item in PostFixQuery)
				{
					if (!item.IsOperator)
					{
						if (item.MatchModifierType == QueryToken.EqualityModifierTypeEnum.Boundary)
						{
							stack.Push("(\\b" + Regex.Escape(item.Contents) + "\\b)");
						}
						else
						{
							stack.Push(Regex.Escape(item.Contents));
						}
					}
					else if (item.OperatorType == OperatorTypeEnum.NOT)
					{
						// When NOT follows an AND or OR, it negates a combined group, so an extra
						// term is dropped. For "-(a b)" (postfix a b OR NOT), both a and b are
						// removed. The seed token starts as a non-operator, so the first iteration
						// never takes this branch.
						if ((stack.Count > 1 && queryToken.IsOperator && queryToken.OperatorType == OperatorTypeEnum.AND) || queryToken.OperatorType == OperatorTypeEnum.OR)
						{
							stack.Pop();
						}
						if (stack.Count > 0)
						{
							stack.Pop();
						}
					}
					queryToken = item;
				}
				// Stack.ToArray lists the top first, so "a b" yields (b|a). If every term was
				// negated, as in "-a", the pattern is "()", which matches empty text.
				RegExHighlight = new Regex("(" + string.Join("|", stack.ToArray()) + ")", SettingsCompareRegEx);
			}
			catch (Exception ex)
			{
				// On failure RegExHighlight stays null, because UpdateQuery's Reset already
				// cleared it.
				BFLog.Write("BFTextQuery", "BuildRegExHighlight", ex);
			}
		}

		/// <summary>
		/// Line-break characters are trimmed from both ends first. With no query loaded every line
		/// matches. Regex mode defers to RegExQuery. A single uncounted term is tested directly.
		/// Otherwise terms are pushed unevaluated and tested lazily when an operator consumes them.
		/// For "a -b" (postfix a b NOT AND), NOT turns b into a result token, and AND then tests a
		/// against it.
		/// </summary>
		public bool IsMatch(string text)
		{
			text = text.Trim(BFStrings.LineBreakChars);
			if (!IsQueryLoaded)
			{
				return true;
			}
			if (RegExQuery != null)
			{
				return RegExQuery.IsMatch(text);
			}
			if (PostFixQuery.Count == 1 && !PostFixQuery[0].IsMatchCount)
			{
				if (PostFixQuery[0].MatchModifierType == QueryToken.EqualityModifierTypeEnum.Boundary)
				{
					return PostFixQuery[0].WordBoundaryRegex.IsMatch(text);
				}
				if (PostFixQuery[0].MatchModifierType == QueryToken.EqualityModifierTypeEnum.Exact)
				{
					return text.Equals(PostFixQuery[0].Contents, SettingsCompareString);
				}
				return text.IndexOf(PostFixQuery[0].Contents, SettingsCompareString) != -1;
			}
			NonOperator.Clear();
			foreach (QueryToken item in PostFixQuery)
			{
				if (item.IsOperator)
				{
					switch (item.OperatorType)
					{
					case OperatorTypeEnum.AND:
						// The first Pop is the top, so a is the right operand and is tested first.
						// An AND with only one operand pairs it with TrueToken, which leaves its
						// value unchanged.
						if (NonOperator.Count > 1)
						{
							NonOperator.Push(ProcessAnd(NonOperator.Pop(), NonOperator.Pop(), text));
						}
						else if (NonOperator.Count > 0)
						{
							NonOperator.Push(ProcessAnd(NonOperator.Pop(), TrueToken, text));
						}
						break;
					case OperatorTypeEnum.OR:
						if (NonOperator.Count > 1)
						{
							NonOperator.Push(ProcessOr(NonOperator.Pop(), NonOperator.Pop(), text));
						}
						else if (NonOperator.Count > 0)
						{
							NonOperator.Push(ProcessOr(NonOperator.Pop(), FalseToken, text));
						}
						break;
					case OperatorTypeEnum.NOT:
						if (NonOperator.Count > 0)
						{
							NonOperator.Push(ProcessNot(NonOperator.Pop(), text));
						}
						break;
					}
				}
				else if (item.IsMatchCount)
				{
					// Counted terms are evaluated at once, because the Process methods never look
					// at MatchCount. Their result depends on the occurrence count alone, whatever
					// the term's modifier.
					NonOperator.Push(ProcessStringMatch(item, text));
				}
				else
				{
					NonOperator.Push(item);
				}
			}
			// The final stack top is read through StringToBool. Only the TrueToken marker yields
			// true.
			if (NonOperator.Count > 0)
			{
				return StringToBool(NonOperator.Pop().Contents);
			}
			return true;
		}

		/// <summary>
		/// Returns TrueToken if either operand already is one. Otherwise a is tested first, and b
		/// only when a fails. A FalseToken operand has modifier None, so it is checked like a plain
		/// term by searching the text for its marker contents.
		/// </summary>
		private QueryToken ProcessOr(QueryToken a, QueryToken b, string text)
		{
			if (a.IsTrue)
			{
				return TrueToken;
			}
			if (b.IsTrue)
			{
				return TrueToken;
			}
			bool flag = false;
			switch (a.MatchModifierType)
			{
			case QueryToken.EqualityModifierTypeEnum.Boundary:
				flag = a.WordBoundaryRegex.IsMatch(text);
				break;
			case QueryToken.EqualityModifierTypeEnum.None:
				flag = text.IndexOf(a.Contents, SettingsCompareString) != -1;
				break;
			case QueryToken.EqualityModifierTypeEnum.Exact:
				flag = text.Equals(a.Contents, SettingsCompareString);
				break;
			}
			if (flag)
			{
				return TrueToken;
			}
			bool flag2 = false;
			switch (b.MatchModifierType)
			{
			case QueryToken.EqualityModifierTypeEnum.Boundary:
				flag2 = b.WordBoundaryRegex.IsMatch(text);
				break;
			case QueryToken.EqualityModifierTypeEnum.None:
				flag2 = text.IndexOf(b.Contents, SettingsCompareString) != -1;
				break;
			case QueryToken.EqualityModifierTypeEnum.Exact:
				flag2 = text.Equals(b.Contents, SettingsCompareString);
				break;
			}
			if (flag2)
			{
				return TrueToken;
			}
			return FalseToken;
		}

		/// <summary>
		/// FalseToken on either side decides the result at once. A TrueToken a reduces the result
		/// to b's own test. Otherwise a must match before b is tested.
		/// </summary>
		private QueryToken ProcessAnd(QueryToken a, QueryToken b, string text)
		{
			if (a.IsFalse)
			{
				return FalseToken;
			}
			if (b.IsFalse)
			{
				return FalseToken;
			}
			bool flag;
			if (a.IsTrue)
			{
				if (b.IsTrue)
				{
					return TrueToken;
				}
				flag = false;
				switch (b.MatchModifierType)
				{
				case QueryToken.EqualityModifierTypeEnum.Boundary:
					flag = b.WordBoundaryRegex.IsMatch(text);
					break;
				case QueryToken.EqualityModifierTypeEnum.None:
					flag = text.IndexOf(b.Contents, SettingsCompareString) != -1;
					break;
				case QueryToken.EqualityModifierTypeEnum.Exact:
					flag = text.Equals(b.Contents, SettingsCompareString);
					break;
				}
				if (flag)
				{
					return TrueToken;
				}
				return FalseToken;
			}
			bool flag2 = false;
			switch (a.MatchModifierType)
			{
			case QueryToken.EqualityModifierTypeEnum.Boundary:
				flag2 = a.WordBoundaryRegex.IsMatch(text);
				break;
			case QueryToken.EqualityModifierTypeEnum.None:
				flag2 = text.IndexOf(a.Contents, SettingsCompareString) != -1;
				break;
			case QueryToken.EqualityModifierTypeEnum.Exact:
				flag2 = text.Equals(a.Contents, SettingsCompareString);
				break;
			}
			if (!flag2)
			{
				return FalseToken;
			}
			if (b.IsTrue)
			{
				return TrueToken;
			}
			flag = false;
			switch (b.MatchModifierType)
			{
			case QueryToken.EqualityModifierTypeEnum.Boundary:
				flag = b.WordBoundaryRegex.IsMatch(text);
				break;
			case QueryToken.EqualityModifierTypeEnum.None:
				flag = text.IndexOf(b.Contents, SettingsCompareString) != -1;
				break;
			case QueryToken.EqualityModifierTypeEnum.Exact:
				flag = text.Equals(b.Contents, SettingsCompareString);
				break;
			}
			if (flag)
			{
				return TrueToken;
			}
			return FalseToken;
		}

		/// <summary>
		/// Inverts a result token directly. For a raw term it tests the term by its modifier and
		/// inverts the outcome.
		/// </summary>
		private QueryToken ProcessNot(QueryToken a, string text)
		{
			if (a.IsTrue)
			{
				return FalseToken;
			}
			if (a.IsFalse)
			{
				return TrueToken;
			}
			bool flag = false;
			switch (a.MatchModifierType)
			{
			case QueryToken.EqualityModifierTypeEnum.Boundary:
				flag = a.WordBoundaryRegex.IsMatch(text);
				break;
			case QueryToken.EqualityModifierTypeEnum.None:
				flag = text.IndexOf(a.Contents, SettingsCompareString) != -1;
				break;
			case QueryToken.EqualityModifierTypeEnum.Exact:
				flag = text.Equals(a.Contents, SettingsCompareString);
				break;
			}
			if (flag)
			{
				return FalseToken;
			}
			return TrueToken;
		}

		/// <summary>
		/// Counts non-overlapping occurrences, stopping one past the wanted count, and succeeds
		/// only on an exact count. For "ab{2}", "abab" scans 2 hits and then a miss, so it returns
		/// true. "ababab" reaches 3, so it returns false. {0} is true only when the term is absent.
		/// The comparison follows the query's case setting.
		/// </summary>
		private QueryToken ProcessStringMatch(QueryToken a, string text)
		{
			int num = 0;
			int num2;
			for (num2 = 0; num2 < a.MatchCount + 1; num2++)
			{
				// Each search starts past the previous hit, so for "aa{1}" in "aaaa" hits occur at
				// 0 and 2, the loop ends at 2 and the count check fails.
				int num3 = text.IndexOf(a.Contents, num, SettingsCompareString);
				if (num3 == -1)
				{
					break;
				}
				num = num3 + a.Contents.Length;
			}
			if (num2 != a.MatchCount)
			{
				return FalseToken;
			}
			return TrueToken;
		}

		/// <summary>
		/// The comparison ignores case. Any other contents, including an unevaluated term, read as
		/// false.
		/// </summary>
		private bool StringToBool(string a)
		{
			return a.Equals("---||:||:true:|||:||-:--", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns null when nothing is loaded, when the line fails IsMatch, or when a text query
		/// has no highlight regex. Otherwise it returns the first highlight match.
		/// </summary>
		public Match GetFirstMatch(string text)
		{
			if (!IsQueryLoaded)
			{
				return null;
			}
			if (!IsMatch(text))
			{
				return null;
			}
			if (RegExHighlight != null)
			{
				return RegExHighlight.Match(text);
			}
			if (RegExQuery != null)
			{
				return RegExQuery.Match(text);
			}
			return null;
		}

		/// <summary>
		/// Same order of checks as GetFirstMatch, but returns every match of the highlight regex.
		/// </summary>
		public MatchCollection GetMatches(string text)
		{
			if (!IsQueryLoaded)
			{
				return null;
			}
			if (!IsMatch(text))
			{
				return null;
			}
			if (RegExHighlight != null)
			{
				return RegExHighlight.Matches(text);
			}
			if (RegExQuery != null)
			{
				return RegExQuery.Matches(text);
			}
			return null;
		}

		public bool IsQueryLoaded => PostFixQuery.Count > 0 || RegExQuery != null;

		public bool IsUsingRegEx => RegExQuery != null;

		/// <summary>
		/// Space-separated token strings, such as a b |OR| for "a b", with a trailing space.
		/// </summary>
		public string PostFixQueryDebug
		{
			get
			{
				string text = "";
				foreach (QueryToken item in PostFixQuery)
				{
					string arg = text;
					QueryToken queryToken = item;
					text = arg + ((queryToken != null) ? queryToken.ToString() : null) + " ";
				}
				return text;
			}
		}

		public string InFixQueryDebug
		{
			get
			{
				string text = "";
				foreach (QueryToken item in InFixQuery)
				{
					string arg = text;
					QueryToken queryToken = item;
					text = arg + ((queryToken != null) ? queryToken.ToString() : null) + " ";
				}
				return text;
			}
		}

		/// <summary>
		/// Precedence and associativity used by ShuntingYard. A token that holds one counts as
		/// IsOperator, including "(".
		/// </summary>
		private class Operator
		{
			internal readonly bool IsRightAccosiative;

			internal readonly int Precidence;

			internal Operator(bool isRightAssociative, int precidence)
			{
				IsRightAccosiative = isRightAssociative;
				Precidence = precidence;
			}
		}

		/// <summary>
		/// Recursive-descent parser that turns query text into infix tokens. Terms are bare words,
		/// quoted strings or parenthesised expressions, optionally led by = (boundary) or ==
		/// (exact) and followed by {n}. Between terms, space means or, + means and, and - means and
		/// not. Operators are only emitted when a token already exists and input remains, so
		/// leading and trailing ones vanish.
		/// </summary>
		private class GrammarNazi
		{
			private readonly BFTextQuery BFTextQueryOwner;

			private readonly StringBuilder StringMatchBuilder = new StringBuilder();

			private readonly StringBuilder IntegerBuilder = new StringBuilder();

			private readonly List<QueryToken> Tokens = new List<QueryToken>();

			/// <summary>
			/// A word cannot start with \, whitespace, a quote, a parenthesis, +, -, a brace, NUL
			/// or =. After its first character, + - = are allowed, so e-mail stays one term. Quoted
			/// text accepts everything except \, the quote and NUL.
			/// </summary>
			private readonly Regex ValidStartingCharacters = new Regex("[^\\\\\\s\"\\(\\)\\+\\-\\{\\}\\0=]", RegexOptions.IgnoreCase);

			private readonly Regex ValidContinuationCharacters = new Regex("[^\\\\\\s\"\\(\\)\\{\\}\\0]", RegexOptions.IgnoreCase);

			private readonly Regex ValidQuoteCharacters = new Regex("[^\\\\\"\\0]", RegexOptions.IgnoreCase);

			private QueryToken.EqualityModifierTypeEnum ModifierType;

			private string RawText;

			private int Position;

			internal GrammarNazi(BFTextQuery bfTextQueryOwner)
			{
				BFTextQueryOwner = bfTextQueryOwner;
			}

			/// <summary>
			/// A null or empty query has no characters, so parsing yields no tokens.
			/// </summary>
			private bool HasNext()
			{
				if (string.IsNullOrEmpty(RawText))
				{
					return false;
				}
				return Position != RawText.Length;
			}

			/// <summary>
			/// Returns '\0' at the end without advancing. The character classes reject '\0', so it
			/// acts as the end-of-input sentinel.
			/// </summary>
			private char NextChar()
			{
				if (!HasNext())
				{
					return '\0';
				}
				return RawText[Position++];
			}

			private char PeekChar()
			{
				if (!HasNext())
				{
					return '\0';
				}
				return RawText[Position];
			}

			/// <summary>
			/// Resets the cursor and the token list for each call. On failure the partial token
			/// list is still returned, but UpdateQuery ignores it and throws the message.
			/// </summary>
			internal bool Parse(string query, out List<QueryToken> inFixQuery, out string error)
			{
				try
				{
					RawText = query;
					Position = 0;
					Tokens.Clear();
					Query();
					error = "";
					inFixQuery = Tokens;
					return true;
				}
				catch (Exception ex)
				{
					inFixQuery = Tokens;
					error = ex.Message;
					return false;
				}
			}

			private void Query()
			{
				OptSpaces();
				MatchExpressions();
				OptSpaces();
			}

			private void MatchExpressions()
			{
				MatchExpression();
				MatchExpressionsPrime();
			}

			private void MatchExpressionsPrime()
			{
				if (HasNext())
				{
					MatchExpression();
					MatchExpressionsPrime();
				}
			}

			/// <summary>
			/// A leading space, + or - starts an operator-led expression. Anything else, including
			/// "(" and a quote, starts with a term.
			/// </summary>
			private void MatchExpression()
			{
				switch (PeekChar())
				{
				default:
					OperatorMatchExpression();
					break;
				case ' ':
				case '+':
				case '-':
					UnaryMatchExpression();
					break;
				}
			}

			private void UnaryMatchExpression()
			{
				Operator();
				PrimaryMatchExpression();
			}

			private void OperatorMatchExpression()
			{
				PrimaryMatchExpression();
				OperatorMatchExpressionPrime();
			}

			/// <summary>
			/// Keeps consuming operator-and-term pairs while the next character is a space, + or -.
			/// </summary>
			private void OperatorMatchExpressionPrime()
			{
				switch (PeekChar())
				{
				case ' ':
				case '+':
				case '-':
					Operator();
					PrimaryMatchExpression();
					OperatorMatchExpressionPrime();
					break;
				}
			}

			/// <summary>
			/// After "(" exactly one MatchExpression is parsed, and the next character must be ")"
			/// or Text_BracketMismatch is thrown. The ")" token is built as a plain term, so
			/// ShuntingYard recognises it by its contents.
			/// </summary>
			private void PrimaryMatchExpression()
			{
				if (PeekChar() == '(')
				{
					NextChar();
					Tokens.Add(new QueryToken("(", BFTextQueryOwner.Operators["("]));
					MatchExpression();
					if (NextChar() != ')')
					{
						throw new Exception(BFTextQuery.Text_BracketMismatch);
					}
					Tokens.Add(new QueryToken(")", -1, QueryToken.EqualityModifierTypeEnum.None));
				}
				else
				{
					StringMatch();
				}
			}

			/// <summary>
			/// Resets the builders and modifier for each term. For ==foo{2} it yields term foo,
			/// count 2, Exact. With no {n} the count is -1. An empty term, such as "" or nothing
			/// after a trailing operator, adds no token.
			/// </summary>
			private void StringMatch()
			{
				StringMatchBuilder.Remove(0, StringMatchBuilder.Length);
				IntegerBuilder.Remove(0, IntegerBuilder.Length);
				ModifierType = QueryToken.EqualityModifierTypeEnum.None;
				OptEqualityModifier();
				String();
				OptMatchCount();
				if (StringMatchBuilder.Length != 0)
				{
					int matchCount = ((IntegerBuilder.Length > 0) ? BFConvert.ToInt(IntegerBuilder.ToString()) : (-1));
					Tokens.Add(new QueryToken(StringMatchBuilder.ToString(), matchCount, ModifierType));
				}
			}

			/// <summary>
			/// A quoted string must end with a quote. Otherwise Text_ExpectedQuote reports the
			/// 1-based position of the offending character.
			/// </summary>
			private void String()
			{
				if (PeekChar() == '"')
				{
					NextChar();
					QuoteSequence();
					if (PeekChar() != '"')
					{
						throw new Exception(string.Format(BFTextQuery.Text_ExpectedQuote, Position + 1));
					}
					NextChar();
				}
				else
				{
					CharSequence();
				}
			}

			private void QuoteSequence()
			{
				ValidQuoteChar();
				QuoteSequencePrime();
			}

			private void QuoteSequencePrime()
			{
				char c = PeekChar();
				if (ValidQuoteCharacters.IsMatch(c.ToString()) || c == '\\')
				{
					ValidQuoteChar();
					QuoteSequencePrime();
				}
			}

			/// <summary>
			/// A quote ends the sequence without being consumed, so String can check for it.
			/// </summary>
			private void ValidQuoteChar()
			{
				char c = PeekChar();
				if (c != '\\')
				{
					if (c != '"')
					{
						StringMatchBuilder.Append(NextChar());
					}
				}
				else
				{
					EscapedChar();
				}
			}

			/// <summary>
			/// Consumes the backslash and appends the next character literally. a\ b becomes the
			/// single term a b, and "say \"hi\"" keeps its inner quotes. A backslash at the end
			/// throws Text_EscapeCharAtEnd.
			/// </summary>
			private void EscapedChar()
			{
				NextChar();
				if (!HasNext())
				{
					throw new Exception(BFTextQuery.Text_EscapeCharAtEnd);
				}
				StringMatchBuilder.Append(NextChar());
			}

			private void CharSequence()
			{
				ValidStartingChars();
				CharSequencePrime();
			}

			private void CharSequencePrime()
			{
				char c = PeekChar();
				if (ValidContinuationCharacters.IsMatch(c.ToString()) || c == '\\')
				{
					ValidContinuationChars();
					CharSequencePrime();
				}
			}

			/// <summary>
			/// At end of input it returns without consuming anything, so StringMatch sees an empty
			/// builder. A character outside the start class throws. In "a )" the space emits or,
			/// then ")" at index 2 is reported at position 3.
			/// </summary>
			private void ValidStartingChars()
			{
				char c = PeekChar();
				if (c != '\\')
				{
					if (c == '\0')
					{
						return;
					}
					if (!ValidStartingCharacters.IsMatch(c.ToString()))
					{
						throw new Exception(string.Format(BFTextQuery.Text_InvalidChar, c, Position + 1));
					}
				}
				else
				{
					EscapedChar();
					return;
				}
				StringMatchBuilder.Append(NextChar());
			}

			private void ValidContinuationChars()
			{
				char c = PeekChar();
				if (c != '\\')
				{
					if (c == '\0')
					{
						return;
					}
					if (!ValidContinuationCharacters.IsMatch(c.ToString()))
					{
						throw new Exception(string.Format(BFTextQuery.Text_InvalidChar, c, Position + 1));
					}
				}
				else
				{
					EscapedChar();
					return;
				}
				StringMatchBuilder.Append(NextChar());
			}

			/// <summary>
			/// Consumes "{", reads the digits and requires "}". For "a{2" the end sentinel takes
			/// the place of "}", and Position 3 is reported as position 4.
			/// </summary>
			private void MatchCount()
			{
				NextChar();
				Integer();
				if (NextChar() != '}')
				{
					throw new Exception(string.Format(BFTextQuery.Text_ExpectedMatchCountChar, Position + 1));
				}
			}

			private void Integer()
			{
				Digit();
				IntegerPrime();
			}

			private void IntegerPrime()
			{
				if (char.IsDigit(PeekChar()))
				{
					Digit();
					IntegerPrime();
				}
			}

			/// <summary>
			/// Only digits are accepted, so "{-1}" throws Text_InvalidDigit at the "-".
			/// </summary>
			private void Digit()
			{
				if (!char.IsDigit(PeekChar()))
				{
					throw new Exception(string.Format(BFTextQuery.Text_InvalidDigit, Position + 1));
				}
				IntegerBuilder.Append(NextChar());
			}

			private void OptMatchCount()
			{
				if (PeekChar() == '{')
				{
					MatchCount();
				}
			}

			/// <summary>
			/// One = sets Boundary, and a second upgrades it to Exact. A third = is left for
			/// CharSequence, where = is not a valid start character, so "===a" throws at position
			/// 3.
			/// </summary>
			private void OptEqualityModifier()
			{
				if (PeekChar() == '=')
				{
					EqualityModifier();
				}
			}

			private void EqualityModifier()
			{
				BounaryModifier();
				OptExactModifier();
			}

			private void BounaryModifier()
			{
				NextChar();
				ModifierType = QueryToken.EqualityModifierTypeEnum.Boundary;
			}

			private void OptExactModifier()
			{
				if (PeekChar() == '=')
				{
					ExactModifier();
				}
			}

			private void ExactModifier()
			{
				NextChar();
				ModifierType = QueryToken.EqualityModifierTypeEnum.Exact;
			}

			/// <summary>
			/// Spaces are skipped first. + adds and, except before the first token. - adds and plus
			/// not, with not alone at the start, so "a -b" parses as a and not b. Any other
			/// character adds or. Nothing is added when the input ends after the operator.
			/// </summary>
			private void Operator()
			{
				OptSpaces();
				switch (PeekChar())
				{
				case '+':
					NextChar();
					OptSpaces();
					if (Tokens.Count != 0 && HasNext())
					{
						Tokens.Add(new QueryToken("and", BFTextQueryOwner.Operators["and"]));
					}
					break;
				case '-':
					NextChar();
					OptSpaces();
					if (HasNext())
					{
						if (Tokens.Count != 0)
						{
							Tokens.Add(new QueryToken("and", BFTextQueryOwner.Operators["and"]));
						}
						Tokens.Add(new QueryToken("not", BFTextQueryOwner.Operators["not"]));
					}
					break;
				default:
					if (Tokens.Count != 0 && HasNext())
					{
						Tokens.Add(new QueryToken("or", BFTextQueryOwner.Operators["or"]));
					}
					break;
				}
			}

			/// <summary>
			/// Only the space character separates terms. A tab falls into \s, so
			/// ValidStartingCharacters rejects it as an invalid character.
			/// </summary>
			private void OptSpaces()
			{
				if (PeekChar() == ' ')
				{
					Spaces();
				}
			}

			private void Spaces()
			{
				Space();
				SpacesPrime();
			}

			private void SpacesPrime()
			{
				if (PeekChar() == ' ')
				{
					Space();
					SpacesPrime();
				}
			}

			private void Space()
			{
				NextChar();
			}
		}

		/// <summary>
		/// None covers plain terms, result tokens and parenthesis tokens.
		/// </summary>
		private enum OperatorTypeEnum
		{
			None = 0,
			AND = 1,
			OR = 2,
			NOT = 3
		}

		/// <summary>
		/// One class serves as search term, operator, parenthesis and evaluation result. The
		/// three-argument constructor builds terms and results, and the two-argument one builds
		/// operators and "(".
		/// </summary>
		private class QueryToken
		{
			internal readonly string Contents;

			internal readonly Operator Op;

			internal readonly OperatorTypeEnum OperatorType;

			internal readonly int MatchCount;

			internal readonly EqualityModifierTypeEnum MatchModifierType;

			internal readonly bool IsTrue;

			internal readonly bool IsFalse;

			/// <summary>
			/// Set only by InitRegex and only for boundary terms. The Process methods read it only
			/// when the modifier is Boundary.
			/// </summary>
			internal Regex WordBoundaryRegex;

			private bool? _IsValidWord;

			internal bool IsOperator => Op != null;

			/// <summary>
			/// -1 means no {n} was given, so {0} still counts as a counted term and is true only
			/// when the term is absent.
			/// </summary>
			internal bool IsMatchCount => MatchCount != -1;

			/// <summary>
			/// Computed once and cached. \w+ accepts letters, digits and underscore only, so e-mail
			/// fails and triggers the boundary warning in Description.
			/// </summary>
			internal bool IsValidWord => (_IsValidWord ?? (_IsValidWord = Regex.IsMatch(Contents, "^(\\w+)$"))).GetValueOrDefault();

			internal enum EqualityModifierTypeEnum
			{
				None = 0,
				Boundary = 1,
				Exact = 2
			}

			internal QueryToken(string contents, int matchCount, EqualityModifierTypeEnum matchModifierType)
			{
				Contents = contents;
				Op = null;
				OperatorType = OperatorTypeEnum.None;
				MatchCount = matchCount;
				MatchModifierType = matchModifierType;
				// Only the marker contents of the two result tokens set these flags, so user terms
				// normally read as neither.
				IsTrue = "---||:||:true:|||:||-:--".Equals(contents, StringComparison.Ordinal);
				IsFalse = "---||:||:|:false:|||:||-:--".Equals(contents, StringComparison.Ordinal);
			}

			internal QueryToken(string contents, Operator op)
			{
				Contents = contents;
				Op = op;
				MatchCount = -1;
				OperatorType = OperatorTypeEnum.None;
				// The kind is taken from the contents. "(" matches none of the three and stays
				// None.
				if (contents.EqualsOrdinalIgnoreCase("and"))
				{
					OperatorType = OperatorTypeEnum.AND;
				}
				else if (contents.EqualsOrdinalIgnoreCase("or"))
				{
					OperatorType = OperatorTypeEnum.OR;
				}
				else if (contents.EqualsOrdinalIgnoreCase("not"))
				{
					OperatorType = OperatorTypeEnum.NOT;
				}
			}

			/// <summary>
			/// Wraps the escaped term in \b anchors, so =cat matches "the cat sat" but not
			/// "concatenate". A term ending in a non-word character, such as c++, needs a word
			/// character right after it, so "c++ code" does not match.
			/// </summary>
			internal void InitRegex(bool isCaseSensative)
			{
				if (MatchModifierType != EqualityModifierTypeEnum.Boundary)
				{
					return;
				}
				RegexOptions regexOptions = RegexOptions.Compiled;
				if (!isCaseSensative)
				{
					regexOptions |= RegexOptions.IgnoreCase;
				}
				WordBoundaryRegex = new Regex("\\b" + Regex.Escape(Contents) + "\\b", regexOptions);
			}

			/// <summary>
			/// Used by Description and the debug strings. Counted terms are always quoted, so "ab"
			/// with {2} renders as "ab" 2 times, and terms with spaces are quoted so their
			/// boundaries stay visible.
			/// </summary>
			public override string ToString()
			{
				switch (OperatorType)
				{
				case OperatorTypeEnum.AND:
					return "|AND|";
				case OperatorTypeEnum.NOT:
					return "|NOT|";
				case OperatorTypeEnum.OR:
					return "|OR|";
				default:
					if (IsMatchCount)
					{
						if (MatchCount == 1)
						{
							return "\"" + Contents + "\" " + BFTextQuery.Text_Time;
						}
						return "\"" + Contents + "\" " + string.Format(BFTextQuery.Text_Times, MatchCount);
					}
					if (Contents.Contains(" "))
					{
						return "\"" + Contents + "\"";
					}
					return Contents;
				}
			}
		}
	}
}
