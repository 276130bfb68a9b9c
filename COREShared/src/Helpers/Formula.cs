/*
 * Evaluates text formulas with NCalc after filling in field values. EvaluateFormula finds each
 * bracketed field reference with formulaRegex and reads it with GetFormulaEvaluationParseValue. It
 * collects that field's values from the supplied data or from an IFetchDBVal and writes one copy
 * of the formula per value, so several values for several fields multiply into several formulas.
 * Each copy may then be pruned of terms for valueless fields by ConfirmExpression, has its
 * datediff calls computed by ReplaceDateDiff, and is evaluated with two custom functions, giving
 * one result string per copy. ToFormulaString prints parsed expressions back to text so these
 * steps can pass strings between them, and parseRedcapDate turns date text, tick counts and the
 * words today and now into DateTime values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NCalc;
using NCalc.Domain;

namespace COREShared.Helpers
{
    public static class Formula
    {
        /// <summary>
        /// One stored value of a field; EvaluateFormula keeps the entries whose field equals the
        /// referenced name and orders them by timestamp, oldest first, so the last one is the
        /// newest.
        /// </summary>
        public struct Datum
        {
            public string field;
            public string value;
            public DateTime timestamp;
        }

        /// <summary>
        /// Groups: 1 is max, min or last with its opening parenthesis, 5 an inner [*] or [word]
        /// that marks a database fetch (6 is its content), 9 the field name, 10 a multi-select
        /// choice in parentheses, 11 a default after a colon. The closing parenthesis after max( is
        /// not part of the match, so last([hr:0]) matches up to the ] and leaves ) in the formula.
        /// </summary>
        public static string formulaRegex = @"(?:((max)|(min)|(last))\()?\[(?:(\[((\*)|(\w*))\])?)(\w+)(?:\((\w+)\))?(?:\:([0-9.]*))?\]?";
        /// <summary>
        /// Matches [field] or [field(2)], with the name in group 1 and the optional digit choice in
        /// group 2.
        /// </summary>
        public static string RedcapFieldRegex = @"\[(\w+)(?:\((\d+)\))?\]";

        /// <summary>
        /// Holds what one formulaRegex match asks for, as filled in by
        /// GetFormulaEvaluationParseValue.
        /// </summary>
        public class FormulaParseValue
        {
            public const int minMaxGroupsCount = 4;
            public const int dbMatchCount = 4;
            public const int redcapFieldOffset = 9;

            public bool IsMinMaxOrLast { get; set; }
            public string MinOrMaxStr { get; set; }
            public bool IsDBFetch { get; set; }
            public string DBVal { get; set; }
            public bool IsMultiSelect { get; set; }
            public string MultiSelectValue { get; set; }
            public string RedcapFieldName { get; set; }
            public bool HasDefaultValue { get; set; }
            public double DefaultValue { get; set; }
            public bool IsUnknown { get; set; }

            /// <summary>
            /// True when all ten properties are equal; strings compare by value and DefaultValue by
            /// exact double equality.
            /// </summary>
            public bool IsMatch(FormulaParseValue compareValue)
            {
                return compareValue.IsMinMaxOrLast == IsMinMaxOrLast
                    && compareValue.MinOrMaxStr == MinOrMaxStr
                    && compareValue.IsDBFetch == IsDBFetch
                    && compareValue.DBVal == DBVal
                    && compareValue.IsMultiSelect == IsMultiSelect
                    && compareValue.MultiSelectValue == MultiSelectValue
                    && compareValue.RedcapFieldName == RedcapFieldName
                    && compareValue.HasDefaultValue == HasDefaultValue
                    && compareValue.DefaultValue == DefaultValue
                    && compareValue.IsUnknown == IsUnknown;
            }
        }

        /// <summary>
        /// Maps the regex groups onto a FormulaParseValue. A match from a pattern without exactly
        /// twelve groups (group 0 plus eleven) is left marked unknown. Example: max([hr:60] sets
        /// IsMinMaxOrLast, MinOrMaxStr max, RedcapFieldName hr and a default of 60.
        /// </summary>
        public static FormulaParseValue GetFormulaEvaluationParseValue(Match regexVarMatch)
        {
            FormulaParseValue r = new FormulaParseValue()
            {
                IsUnknown = true
            };

            if (regexVarMatch.Groups.Count == 12)
            {
                r.IsMinMaxOrLast = regexVarMatch.Groups[1].Success;
                if (r.IsMinMaxOrLast)
                {
                    // Keeps the casing found in the formula because matching ignores case, and
                    // EvaluateFormula treats max and Max differently.
                    r.MinOrMaxStr = regexVarMatch.Groups[1].Value;
                }

                r.IsDBFetch = regexVarMatch.Groups[5].Success;
                if (r.IsDBFetch)
                {
                    // Either * or the word between the inner brackets, which may be empty.
                    r.DBVal = regexVarMatch.Groups[6].Value;
                }

                //field name is matching group 9
                r.IsUnknown = !regexVarMatch.Groups[9].Success;
                if (!r.IsUnknown)
                {
                    r.RedcapFieldName = regexVarMatch.Groups[9].Value;
                }

                //see if this is a multi choice
                r.IsMultiSelect = regexVarMatch.Groups[10].Success;
                if (r.IsMultiSelect)
                {
                    r.MultiSelectValue = regexVarMatch.Groups[10].Value;
                }

                //see if there is a default value for it to use
                r.HasDefaultValue = regexVarMatch.Groups[11].Success;
                if (r.HasDefaultValue)
                {
                    // Group 11 allows an empty string or several dots, for example ":" or "1.2.3";
                    // such a default is not a number and is taken as none.
                    r.HasDefaultValue = double.TryParse(regexVarMatch.Groups[11].Value, out double defaultValue);
                    // TryParse leaves 0 on failure, so DefaultValue is 0 whenever HasDefaultValue
                    // ends up false.
                    r.DefaultValue = defaultValue;
                }
            }

            return r;
        }

        /// <summary>
        /// Replaces each datediff(a, b, unit[, format][, abs][, sign]) with its numeric result. A
        /// missing date instead prunes the terms that contain the call via ConfirmExpression; null
        /// means no term is left to evaluate.
        /// </summary>
        public static string ReplaceDateDiff(string existingFormula, bool replaceMissingValuesWithFalse)
        {
            // Compiling and printing back gives the datediff text NCalc's own layout, which is
            // also the layout ConfirmExpression sees in each subexpression's ToString when a date
            // is missing.
            existingFormula = ToFormulaString(Expression.Compile(existingFormula, true)); //clean up whitespace and such

            // Lazy, so each match ends at the first closing parenthesis after datediff(.
            var regex = new Regex("datediff\\((.+?)\\)", RegexOptions.IgnoreCase);
            var matches = regex.Matches(existingFormula);
            foreach (Match m in matches)
            {
                if (m.Groups.Count > 1)
                {
                    // Quotes and brackets are stripped so both text literals and [field] names
                    // reduce to bare text: datediff('2021-03-01', 'today', 'd') gives 2021-03-01,
                    // today and d.
                    var parameters = m.Groups[1].Value.Replace("\"", string.Empty).Replace("'", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Split(',').Select(str => str.Trim()).ToArray();
                    var dateFormat = "mdy";
                    var useAbsValue = false;
                    var hasIncludeSign = false;
                    // Arguments after the unit are read by position and type. With four, a boolean
                    // fourth is useAbsValue, otherwise it is the date format. With five, a boolean
                    // fourth is useAbsValue and the fifth is hasIncludeSign; otherwise the fourth
                    // is the format and the fifth useAbsValue. With six and a format fourth, the
                    // sixth is hasIncludeSign. Boolean.Parse throws on text other than true or
                    // false.
                    if (parameters.Length > 5)
                        hasIncludeSign = Boolean.Parse(parameters[5]);
                    if (parameters.Length > 4)
                    {
                        if (bool.TryParse(parameters[3], out bool val))
                        {
                            useAbsValue = val;
                            hasIncludeSign = Boolean.Parse(parameters[4]);
                        }
                        else
                        {
                            useAbsValue = Boolean.Parse(parameters[4]);
                        }
                    }
                    if (parameters.Length > 3)
                    {
                        if (bool.TryParse(parameters[3], out bool val))
                        {
                            useAbsValue = val;
                        }
                        else
                        {
                            dateFormat = parameters[3];
                        }
                    }
                    var returnValue = 0d;
                    // hasIncludeSign is passed as useLocalTime. DateTime.MinValue comes back for
                    // text that cannot be read, which is how a missing date is detected below.
                    var dateOne = parseRedcapDate(parameters[0], dateFormat, hasIncludeSign);
                    var dateTwo = parseRedcapDate(parameters[1], dateFormat, hasIncludeSign);

                    if (dateOne == DateTime.MinValue || dateTwo == DateTime.MinValue)
                    {
                        // The whole datediff text is treated like a missing field name, so only
                        // the terms that mention it are pruned (or, with
                        // replaceMissingValuesWithFalse, turned into constants) and the rest of
                        // the formula is kept.
                        var nullDateFormula = ConfirmExpression(Expression.Compile(existingFormula, true), new List<string>() { m.Value }, replaceMissingValuesWithFalse);
                        if (nullDateFormula != null)
                        {
                            existingFormula = ToFormulaString(nullDateFormula);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        var dateType = parameters[2];
                        var result = dateOne - dateTwo;
                        // Units are case-sensitive: M is months of 30.44 days and m is minutes,
                        // and an unknown unit leaves 0. Example: two dates 3 days apart give 72
                        // with h, and 730.485 days give 2 with y.
                        switch (dateType)
                        {
                            case "y":
                                returnValue = result.TotalDays / 365.2425;
                                break;
                            case "M":
                                returnValue = result.TotalDays / 30.44;
                                break;
                            case "d":
                                returnValue = result.TotalDays;
                                break;
                            case "h":
                                returnValue = result.TotalHours;
                                break;
                            case "m":
                                returnValue = result.TotalMinutes;
                                break;
                            case "s":
                                returnValue = result.TotalSeconds;
                                break;
                        }

                        // A false useAbsValue, the default, yields the magnitude; true keeps the
                        // sign of dateOne minus dateTwo, which is negative when the first date is
                        // earlier.
                        if (useAbsValue == false)
                        {
                            returnValue = Math.Abs(returnValue);
                        }

                        // Replace swaps every copy of the same datediff text for the number at
                        // once.
                        existingFormula = existingFormula.Replace(m.Value, returnValue.ToString());
                    }
                }
            }
            return existingFormula;
        }

        /// <summary>
        /// Prints an expression back as text that NCalc reads the same. Unlike ToString, it
        /// escapes backslashes and quotes in text values.
        /// </summary>
        private static string ToFormulaString(LogicalExpression expression)
        {
            var serializer = new TextEscapingSerializationVisitor();
            expression.Accept(serializer);
            // The serializer follows each token with a space; only the trailing one is trimmed.
            return serializer.Result.ToString().TrimEnd(' ');
        }

        private class TextEscapingSerializationVisitor : SerializationVisitor
        {
            public override void Visit(ValueExpression expression)
            {
                if (expression.Type == NCalc.Domain.ValueType.String)
                {
                    // For example the text a\b's is written as 'a\\b\'s'.
                    Result.Append("'").Append(expression.Value.ToString().Replace("\\", "\\\\").Replace("'", "\\'")).Append("' ");
                }
                else
                {
                    base.Visit(expression);
                }
            }
        }

        /// <summary>
        /// Reformats date text. An empty format gives the current culture's short date; any other
        /// is a .NET format string such as yyyy-MM-dd. The parsed time goes through ToLocalTime
        /// first. Unreadable dates and invalid format strings both give an empty string.
        /// </summary>
        public static string ReplaceDateFormat(string date, string formatString)
        {

            if (DateTime.TryParse(date, out DateTime d))
            {
                if (formatString == string.Empty)
                {
                    return d.ToLocalTime().ToShortDateString();
                }
                else
                {
                    try
                    {
                        return d.ToLocalTime().ToString(formatString);
                    }
                    catch (FormatException)
                    {
                        return string.Empty;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads today and now in any case, a whole number as ticks, or a date using a day-first
        /// culture for dmy and a month-first culture for anything else, so 03/04/2021 is 3 April
        /// under dmy and 4 March otherwise. useLocalTime selects local rather than UTC results, and
        /// unreadable text gives DateTime.MinValue.
        /// </summary>
        public static DateTime parseRedcapDate(string dateString, string dateformat, bool useLocalTime = false)
        {
            if (Regex.IsMatch(dateString, "^today$", RegexOptions.IgnoreCase))
            {
                if (useLocalTime)
                {
                    return DateTime.Today;
                }
                else
                {
                    // Midnight of the local date, converted to UTC.
                    return DateTime.Today.ToUniversalTime();
                }
            }
            if (Regex.IsMatch(dateString, "^now$", RegexOptions.IgnoreCase))
            {
                if (useLocalTime)
                {
                    return DateTime.Now;
                }
                else
                {
                    return DateTime.UtcNow;
                }
            }

            System.Globalization.CultureInfo culture;
            if (dateformat.ToLower() == "dmy")
                culture = new System.Globalization.CultureInfo("fr-FR");
            else
                culture = new System.Globalization.CultureInfo("en-US");

            Int64 dateNumber;
            // Tried before date parsing, so digit-only text such as 20210301 is taken as a tick
            // count, never as a date.
            if (Int64.TryParse(dateString, System.Globalization.NumberStyles.Float, culture, out dateNumber))
            {
                if (useLocalTime)
                {
                    return new DateTime(dateNumber, DateTimeKind.Local);
                }
                else
                {
                    return new DateTime(dateNumber, DateTimeKind.Utc);
                }
            }
            else if (useLocalTime)
            {
                if (DateTime.TryParse(dateString, culture, System.Globalization.DateTimeStyles.None, out DateTime d))
                {
                    return d.ToLocalTime();
                }
            }
            else
            {
                // Text that carries a time zone offset is converted to UTC.
                if (DateTime.TryParse(dateString, culture, System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime d))
                {
                    return d;
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Removes every term whose text contains one of nonMatchingFields, matched by substring on
        /// ToString, and returns what is left, or null if nothing is. And and Or nodes are rebuilt
        /// from their surviving sides, so with b missing, [a] &gt; 1 and [b] = 2 becomes [a] &gt;
        /// 1. With replaceMatchingFieldsWithFalse, a comparison or other binary term becomes 0
        /// instead, giving [a] &gt; 1 and 0.
        /// </summary>
        public static LogicalExpression ConfirmExpression(LogicalExpression p_iterateExpression, List<string> nonMatchingFields, bool replaceMatchingFieldsWithFalse = false)
        {
            if (p_iterateExpression is UnaryExpression)
            {
                UnaryExpression unaryExpression = (UnaryExpression)p_iterateExpression;
                if (nonMatchingFields.Any(nmf => unaryExpression.ToString().Contains(nmf)))
                {
                    // A negated term becomes a constant. With replaceMatchingFieldsWithFalse true,
                    // the negation yields 0, otherwise 1.
                    if (unaryExpression.Type == UnaryExpressionType.Not || unaryExpression.Type == UnaryExpressionType.BitwiseNot)
                    {
                        if (replaceMatchingFieldsWithFalse)
                        {
                            return Expression.Compile("0", false);
                        }
                        else
                        {
                            return Expression.Compile("1", false);
                        }
                    }
                    // Other unary kinds, such as negation, are returned unchanged even when they
                    // mention a listed name.
                    return unaryExpression;
                }
                else
                {
                    return unaryExpression;
                }
            }
            else if (p_iterateExpression is BinaryExpression)
            {
                BinaryExpression iterateExpression = (BinaryExpression)p_iterateExpression;
                // Only And and Or are descended into; every other binary node is judged as a
                // whole.
                if (iterateExpression.Type == BinaryExpressionType.And || iterateExpression.Type == BinaryExpressionType.Or)
                {
                    var leftExpression = ConfirmExpression(iterateExpression.LeftExpression, nonMatchingFields, replaceMatchingFieldsWithFalse);
                    var rightExpression = ConfirmExpression(iterateExpression.RightExpression, nonMatchingFields, replaceMatchingFieldsWithFalse);

                    // A null side was removed, so the node collapses to the other side, and with
                    // both null the node goes too.
                    if (leftExpression != null)
                    {
                        if (rightExpression != null)
                            return new BinaryExpression(iterateExpression.Type, leftExpression, rightExpression);
                        else
                            return leftExpression;
                    }
                    else
                    {
                        if (rightExpression != null)
                            return rightExpression;
                        else
                            return null;
                    }
                }
                else
                {
                    if (nonMatchingFields.Any(nmf => iterateExpression.ToString().Contains(nmf)))
                    {
                        if (replaceMatchingFieldsWithFalse)
                        {
                            return Expression.Compile("0", false);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return iterateExpression;
                    }
                }
            }

            // Values, identifiers, function calls and other nodes that mention a listed name are
            // removed whatever the flag, such as a bare [b] or a datediff call.
            if (nonMatchingFields.Any(nmf => p_iterateExpression.ToString().Contains(nmf)))
            {
                return null;
            }
            else
            {
                return p_iterateExpression;
            }
        }

        /// <summary>
        /// Returns one result per combination of field values, or an empty list when a reference
        /// cannot be resolved: an unknown match, or a field with no value while
        /// replaceMissingValuesWithFalse is false. With the flag true, valueless fields go to
        /// nonMatchingFields and are pruned before evaluation. Example: [a] + [b] with a holding 1
        /// and 2 and b holding 5 gives 6 and 7.
        /// </summary>
        public static async Task<List<string>> EvaluateFormula(List<Datum> data, string formula, bool replaceMissingValuesWithFalse = false, IFetchDBVal fetchDBVal = null)
        {
            List<string> returnList = new List<string>();

            // Each entry is the formula with the references handled so far filled in; it starts as
            // the single unfilled formula.
            List<string> branchingLogicStrings = new List<string>();
            // Names of fields with no value, collected only when replaceMissingValuesWithFalse is
            // true.
            List<string> nonMatchingFields = new List<string>();

            if (!branchingLogicStrings.Any())
            {
                branchingLogicStrings.Add(formula);
            }

            // Ignoring case lets MAX( or Last( match as well; the casing found is kept in
            // MinOrMaxStr.
            var regex = new Regex(formulaRegex, RegexOptions.IgnoreCase);

            //find all matches of regex in formula string
            //which tells use what values we need to replace
            foreach (Match regexVarMatch in regex.Matches(formula))
            {
                if (regexVarMatch.Groups.Count > 1)
                {
                    List<string> matches = new List<string>();

                    FormulaParseValue res = GetFormulaEvaluationParseValue(regexVarMatch);

                    //we couldn't parse it
                    if(res.IsUnknown)
                    {
                        return returnList;
                    }

                    if (res.IsDBFetch && fetchDBVal != null)
                    {
                        // Database values replace the supplied data only when a fetcher is given;
                        // without one, a reference such as [[*]hr] reads data like any other.
                        matches = await fetchDBVal.GetParticipantResponseData(res.RedcapFieldName);
                    }
                    else
                    {
                        // Values of the field in timestamp order, oldest first, which is what last
                        // relies on.
                        matches = data.Where((Datum datum) =>
                        {
                            return datum.field == res.RedcapFieldName;
                        })
                        ?.OrderBy(x => x.timestamp)
                        ?.Select(item => item.value)
                        ?.ToList();
                    }

                    //if we need just the multi select field, see if its present
                    if (res.IsMultiSelect)
                    {
                        // The choice is compared with each value as an exact, case-sensitive
                        // string; presence becomes 1, absence the default or 0, so a multi-select
                        // reference always ends up with a value.
                        matches = matches.Where(maq => maq == res.MultiSelectValue).ToList();
                        if (matches.Any()) // user selected value
                        {
                            matches = new List<string>() { "1" };
                        }
                        else if (res.HasDefaultValue)
                        {
                            matches.Add(res.DefaultValue.ToString());
                        }
                        else // false
                        {
                            matches.Add("0");
                        }
                    }

                    // A single default stands in for a field that has no values.
                    if (!matches.Any() && res.HasDefaultValue)
                    {
                        matches.Add(res.DefaultValue.ToString());
                    }

                    //check for min, max or last
                    if (res.IsMinMaxOrLast)
                    {
                        if (res.MinOrMaxStr.ToLower() == "last")
                        {
                            if (matches.Any())
                            {
                                // The leading ( replaces the opening parenthesis that the match
                                // consumed and balances the ) still in the formula: last([hr])
                                // with values 70 and 72 becomes (72).
                                matches = new List<string> { "(" + matches.Last() };
                            }
                        }
                        else
                        {
                            double tempDouble = 0.0;
                            // Values that are not numbers are dropped for max and min; if none is
                            // numeric, the values stay as they were.
                            var doubleMatches = matches
                                .Where(maq => Double.TryParse(maq, out tempDouble))
                                .Select(maq => Double.Parse(maq));

                            if (doubleMatches.Any())
                            {
                                // Only lowercase max/min reach Max/Min here and leave the one
                                // result, marked with "(" as for last; other casings fall through
                                // and list every numeric value.
                                if (res.MinOrMaxStr == "max")
                                {
                                    tempDouble = doubleMatches.Max();
                                    matches = new List<string> { "(" + tempDouble.ToString() };
                                }
                                else if (res.MinOrMaxStr == "min")
                                {
                                    tempDouble = doubleMatches.Min();
                                    matches = new List<string> { "(" + tempDouble.ToString() };
                                }
                                else
                                {
                                    matches = doubleMatches.Select(r => ("(" + r.ToString())).ToList();
                                }
                            }
                        }
                    }

                    //if theres no matches at all, 
                    //and no default value or its multiselect - return nothing 
                    if (!matches.Any())
                    {
                        // The reference stays in the formula text, and ConfirmExpression later
                        // prunes the terms that name it.
                        if (replaceMissingValuesWithFalse)
                        {
                            nonMatchingFields.Add(res.RedcapFieldName);
                        }
                        else
                        {
                            return returnList;
                        }
                    }

                    //expand out match into multiple entries for matches[0 -> N] 
                    if (matches.Any())
                    {
                        // Duplicate values would only produce identical formulas.
                        matches = matches.Distinct().ToList();

                        var newBranchingLogic = new List<string>();

                        foreach (var br in branchingLogicStrings)
                        {
                            // The matched text, such as max([hr], is what gets swapped out of each
                            // formula, and Replace swaps every copy of it.
                            var s = regexVarMatch.Value;

                            // For Max and Min only the word is dropped from the search text, so
                            // ([hr] is replaced and Max or Min stays in front of the value as a
                            // function name, as in Max(72).
                            if (res.MinOrMaxStr == "Max")
                            {
                                s = s.Replace("Max", string.Empty);
                            }
                            else if (res.MinOrMaxStr == "Min")
                            {
                                s = s.Replace("Min", string.Empty);
                            }

                            foreach (var match in matches)
                            {
                                // TrimStart removes the marker so that (72 still parses as a
                                // number.
                                if (double.TryParse(match.TrimStart('('), out double matchDouble))
                                {
                                    // Numeric values go in unquoted and text values in single
                                    // quotes, with backslashes and quotes escaped.
                                    newBranchingLogic.Add(br.Replace(s, (match.StartsWith("(") ? "(" : "") + matchDouble.ToString()));
                                }
                                else if (match.StartsWith("("))
                                {
                                    // Text from last keeps its ( marker outside the quotes, so
                                    // (yes becomes ('yes'.
                                    newBranchingLogic.Add(br.Replace(s, String.Format("('{0}'", match.TrimStart('(').Replace("\\", "\\\\").Replace("'", "\\'"))));
                                }
                                else
                                {
                                    newBranchingLogic.Add(br.Replace(s, String.Format("'{0}'", match.Replace("\\", "\\\\").Replace("'", "\\'"))));
                                }
                            }
                        }

                        // The number of formulas is multiplied by the number of distinct values of
                        // this reference.
                        branchingLogicStrings = newBranchingLogic;
                    }
                }
            }


            //we should have all the fields injected into the formulae, evaluate it!
            foreach (var bl in branchingLogicStrings)
            {
                string expressionString = bl;

                // Pruning works on the parsed tree; a copy with nothing left becomes 1 and so
                // evaluates to 1.
                if (replaceMissingValuesWithFalse)
                {
                    var prunedFormula = ConfirmExpression(Expression.Compile(expressionString, true), nonMatchingFields, replaceMissingValuesWithFalse);
                    if (prunedFormula != null)
                    {
                        expressionString = ToFormulaString(prunedFormula);
                    }
                    else
                    {
                        expressionString = "1";
                    }
                }

                // Works on the pruned text, so only the datediff calls still present are computed.
                var dateDiffFormula = ReplaceDateDiff(expressionString, replaceMissingValuesWithFalse);
                // A formula whose every term needs a missing date gives no result.
                if (dateDiffFormula == null)
                {
                    continue;
                }

                var e = new Expression(dateDiffFormula);
                // Handles two custom functions; a call with another name or argument count gets no
                // result here.
                e.EvaluateFunction += (name, args) =>
                {
                    switch (name)
                    {
						// Random(low, high, type): type 0 gives an integer from low up to but not
						// including high, type 1 a double in the same half-open range, following
						// RandomNumberType; Random(1, 7, 0) gives 1 to 6.
						case "Random":
							if (args.Parameters.Count() == 3)
							{
								args.HasResult = true;
								double rangeLow = double.Parse(args.Parameters[0].Evaluate().ToString());
								double rangeHigh = double.Parse(args.Parameters[1].Evaluate().ToString());
								RandomNumberType rType = (RandomNumberType)args.Parameters[2].Evaluate();
								var randNumGen = new Random();
								if (rType == RandomNumberType.RandInteger)
									args.Result = randNumGen.Next((int)rangeLow, (int)rangeHigh);
								else if (rType == RandomNumberType.RandDouble)
									args.Result = rangeLow + (rangeHigh - rangeLow) * randNumGen.NextDouble();

							}
							break;
							// GetStepsPerMinute(minutes) asks fetchDBVal for the step rate from
							// that many minutes ago until now in UTC, blocking until the task
							// finishes; the rate may be null.
							case "GetStepsPerMinute":
							if(args.Parameters.Count() == 1)
							{
								args.HasResult = true;
								var minutesBefore = double.Parse(args.Parameters[0].Evaluate().ToString());
								DateTime endDate = DateTime.UtcNow;
								DateTime startDate = DateTime.UtcNow.AddMinutes(-minutesBefore);
								var stepsPerMinute = fetchDBVal.GetStepsPerMinute(startDate, endDate).GetAwaiter().GetResult();
								args.Result = stepsPerMinute;
							}
							break;
					}
                };

                // A null outcome adds nothing, so the list can be shorter than the number of
                // formulas.
                var outcome = e.Evaluate();
                if (outcome != null)
                {
                    returnList.Add(outcome.ToString());
                }
            }

            return returnList;
        }

        /// <summary>
        /// Lists each referenced field name once, in order of first appearance, so [a] + max([b]) +
        /// [a] gives a and b; names that differ only in case stay separate.
        /// </summary>
        public static List<string> ParseOutRedcapFields(string formula)
        {
            var regex = new Regex(formulaRegex, RegexOptions.IgnoreCase);

            return regex.Matches(formula)
                .Cast<Match>()
                .Where((Match regexVarMatch) => {
                    return regexVarMatch.Groups.Count >= 9 && regexVarMatch.Groups[9].Success;
                })            
                .Select(regexVarMatch => {
                    return regexVarMatch.Groups[9].Value;
                })
                .Distinct()
                .ToList();
        }
    }
}
