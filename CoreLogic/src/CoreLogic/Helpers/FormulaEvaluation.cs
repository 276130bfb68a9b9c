/*
 * Fills formulas, branching logic and question text with participant answers. Answers are paired
 * with their questions by question id into field, value and timestamp data for the shared formula
 * evaluator, taken either from lists the caller passes or from records loaded through the database
 * context. Event visibility and question skipping both reduce an evaluator result to yes or no.
 * Question text is rewritten by a fixed sequence of token passes, each working on the output of
 * the pass before it. FetchDBVal lets the evaluator read stored answers and pedometer averages
 * while it runs, and the remaining helpers reduce min/max tokens and evaluate raw NCalc text.
 */
using CoreAngular.Models;
using System;
using System.Collections.Generic;
using CoreLogic.Models.Data;
using COREShared;
using COREShared.Helpers;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;
using NCalc;
using COREShared.CoreValue;

namespace CoreLogic.Helpers
{
    public static class FormulaEvaluation
    {
        /// <summary>
        /// Pairs each response with the question whose Id equals its QuestionId. Because this is an
        /// inner join, unanswered questions and responses without a question are dropped, and a
        /// question answered twice yields two data. The data then go to the shared evaluator with
        /// the same options.
        /// </summary>
        public static async Task<List<string>> EvaluateFormula(List<Question> questions, List<ParticipantRespons> participantResponses, string formula, bool replaceMissingValuesWithFalse = false, IFetchDBVal fetchRedcapVal = null)
        {
            List<Formula.Datum> data = questions.Join(
                participantResponses,
                qItem => qItem.Id,
                prItem => prItem.QuestionId,
                (qItem, prItem) => new Formula.Datum
                {
                    field = qItem.RedcapFieldName,
                    value = prItem.ResponseValue,
                    timestamp = prItem.ModifiedDate
                }).ToList();
            return await Formula.EvaluateFormula(data, formula, replaceMissingValuesWithFalse, fetchRedcapVal);
        }

        /// <summary>
        /// Gives the formula evaluator access to stored answers and pedometer readings; it is built
        /// through GetFetchDBVal, which sets the context it reads from.
        /// </summary>
        public class FetchDBVal : IFetchDBVal
        {
            private CoreDBContext CoreDBContext;
            private FetchDBVal()
            {
            }
            public static FetchDBVal GetFetchDBVal(CoreDBContext p_coreDBContext)
            {
                return new FetchDBVal()
                {
                    CoreDBContext = p_coreDBContext
                };
            }
            public async Task<List<string>> GetParticipantResponseData(string RedcapFieldName)
            {
                // Returns the stored answers to the field oldest first, ordered by ModifiedDate,
                // so the newest answer is at the end of the list.
                return (await CoreDBContext.GetParticipantResponses(RedcapFieldName)).OrderBy(pr => pr.ModifiedDate).Select(pr => pr.ResponseValue).ToList();
            }
            public async Task<double?> GetStepsPerMinute(DateTime startDate, DateTime endDate)
            {
                var steps = (await CoreDBContext.GetPedometerReadings(startDate, endDate)).Average(x => x.AvgStepsPerMinute);
                // LINQ Average over nullable values gives null when no reading has a value, and
                // that case is reported as 0 rather than null.
                return (steps.HasValue) ? steps : 0;
            }
        }
        /// <summary>
        /// Decides whether an event is shown. Without the setting the event is shown. With it, the
        /// setting's formula is evaluated against the stored answers for the fields it names, and
        /// the event is shown when any result is "true" in any letter case or a number above zero.
        /// </summary>
        public static async Task<bool> EvaluateBranchingLogicForEvent(EventSchedule eventSchedule, CoreDBContext CoreDBContext, bool replaceMissingValuesWithFalse = false, IFetchDBVal fetchRedcapVal = null)
        {
            bool validToShow = true;
            //nonquestion
            List<Formula.Datum> data = new List<Formula.Datum>();
            //setting to be used

            string settingId = "42"; // ShowIf
            var sev = eventSchedule.EventScheduleSettings.Where(ess => ess.SettingId == int.Parse(settingId));
            
            if (sev.Any())
            {
                var currentSetting = sev.First();
               
                var settingValue_redcapfields = Formula.ParseOutRedcapFields(currentSetting.SettingValue);
                // Only the fields named in the formula are loaded; when it names none, the formula
                // is evaluated with an empty data list.
                if (settingValue_redcapfields.Any())
                {

                    var qr = await CoreDBContext.GetQuestionsAndResponses(settingValue_redcapfields);

                    data = qr.Questions.Join(
                        qr.Responses,
                        qItem => qItem.Id,
                        prItem => prItem.QuestionId,
                        (qItem, prItem) => new Formula.Datum
                        {
                            field = qItem.RedcapFieldName,
                            value = prItem.ResponseValue,
                            timestamp = prItem.ModifiedDate
                        }).ToList();
                }
                // For example, results ["0", "2"] show the event because 2 > 0, while ["false",
                // "0"] or an empty result list hide it.
                validToShow = (await Formula.EvaluateFormula(data, currentSetting.SettingValue, replaceMissingValuesWithFalse, fetchRedcapVal)).Any(cser => cser.ToLower() == "true" || (double.TryParse(cser, out double val) && val > 0));
            }
            return validToShow;
        }
        /// <summary>
        /// Expands tokens in question text in a fixed order: starred event references, concat
        /// lists, field answers, participant properties, then date formatting. The concat pass must
        /// run before the plain field pass, whose pattern would otherwise replace the [field]
        /// inside a concat token. Date formatting runs last so that values substituted earlier can
        /// be formatted.
        /// </summary>
        public static async Task<string> ReplaceQuestionText(List<MobileQuestion> Questions, string questionText, CoreDBContext db)
        {
            string qText = questionText;
            var tempQuestions = Questions.ToList(); // create a copy so adding the questions does not get include in the formula parsing
            if (string.IsNullOrEmpty(qText))
                qText = string.Empty;

            // A [[*]field] token pulls in the latest scheduled-event answers for a field. The
            // question and its options are added to the working copy, and the token is shortened
            // to [field] for the later passes. When there are no such answers, the token is left
            // as written.
            foreach (Match regexQuestionMatch in Regex.Matches(qText, @"\[\[(\*)\](\w+)\]"))
            {
                List<ParticipantRespons> eventResponses = await db.GetLastScheduledEventParticipantResponses(regexQuestionMatch.Groups[2].Value);
                if (eventResponses != null && eventResponses.Count > 0)
                {
                    int questionId = eventResponses.FirstOrDefault().QuestionId;
                    Question q = await db.GetQuestion(questionId);
                    List<Respons> responses = await db.GetResponses(questionId, true);
                    tempQuestions.Add(new MobileQuestion(q));
                    tempQuestions.Last().ParticipantResponses = eventResponses;
                    if (responses != null && responses.Count > 0)
                        tempQuestions.Last().MobileResponses = responses.Select(res => new MobileResponse(res)).ToList();

                    qText = qText.Replace(regexQuestionMatch.Groups[0].Value, "[" + regexQuestionMatch.Groups[2].Value + "]");
                }
            }
            // $concat([field], 'sep')$ lists the chosen options of a multiselect answer.
            // 'unordered' and 'ordered' produce HTML ul and ol lists; any other separator is put
            // between the item texts. For example, answers 1 and 3 with texts Red and Blue and
            // separator ', ' give "Red, Blue".
            foreach (Match concatMatch in Regex.Matches(qText, @"\$concat\(\s?\[(\w+)\](,\s?(('|"")(\w+|[,;. ]+)('|"")))?\)\$"))
                if (concatMatch.Groups.Count > 1)
                {
                    var concatQuestions = tempQuestions.Where(q => q.RedcapFieldName == concatMatch.Groups[1].Value);
                    // Tokens for unknown fields, for questions that are not multiselect, and for
                    // unanswered questions are removed from the text.
                    if (!concatQuestions.Any())
                        qText = qText.Replace(concatMatch.Value, string.Empty);
                    else
                        foreach (var q in concatQuestions)
                        {
                            if (q.QuestionTypeId != 5) // check if question is not multiselect
                                qText = qText.Replace(concatMatch.Value, string.Empty);
                            else if (!q.ParticipantResponses.Any())
                                qText = qText.Replace(concatMatch.Value, string.Empty);
                            else
                            {
                                // 0 means ul, 1 means ol and 2 means plain separator; when no
                                // separator is given, group 5 is empty and the item texts run
                                // together.
                                int listDelimiter =
                                    string.Equals(concatMatch.Groups[5].Value, "unordered") ? 0 :
                                    (string.Equals(concatMatch.Groups[5].Value, "ordered") ? 1 : 2);
                                string concatRes = (listDelimiter == 0) ? "<ul>" : ((listDelimiter == 1) ? "<ol>" : string.Empty);

                                var lastResponse = q.ParticipantResponses.Last();
                                foreach (var response in q.ParticipantResponses)
                                {
                                    var responseVal = response.ResponseValue;
                                    // Each answer value must match an option's Value, since First
                                    // throws when none does; no separator follows the last answer.
                                    concatRes += string.Format(
                                        "{0}" +
                                        "{1}" +
                                        "{2}",
                                        ((listDelimiter == 0 | listDelimiter == 1) ? "<li>" : string.Empty),
                                        q.MobileResponses.First(mqr => mqr.Value == responseVal).Text,
                                        ((listDelimiter == 0 | listDelimiter == 1) ? "</li>" : ((q.ParticipantResponses.Count == 1 | response.Equals(lastResponse)) ? string.Empty : concatMatch.Groups[5].Value))
                                        );
                                }
                                string ces = ((listDelimiter == 0) ? "</ul>" : ((listDelimiter == 1) ? "</ol>" : "")) + "";
                                concatRes += ces;
                                // Once the first matching question replaces the token, later
                                // questions with the same field name find nothing left to replace.
                                qText = qText.Replace(concatMatch.Value, concatRes);

                            }
                        }
                }

            // [field] is replaced with the first answer, and [field(code)] with that option's text
            // only when code is among the answers, otherwise with nothing. For choice types 3, 4
            // and 5 the first answer's option text is used, e.g. an answer of 2 whose option reads
            // Happy gives Happy. Other types insert the raw answer.
            foreach (Match regexVarMatch in Regex.Matches(qText, @"\[(\w+)(?:\((\d+)\))?\]"))
            {
                if (regexVarMatch.Groups.Count > 1)
                {
                    var questions = tempQuestions.Where(qItem => qItem.RedcapFieldName == regexVarMatch.Groups[1].Value);
                    // Unknown fields and unanswered questions are blanked out.
                    if (!questions.Any())
                        qText = qText.Replace(regexVarMatch.Value, string.Empty);
                    else
                        foreach (var q in questions)
                        {
                            if (q.ParticipantResponses.Any())
                            {
                                var firstResponseVal = q.ParticipantResponses.First().ResponseValue;
                                if (regexVarMatch.Groups.Count > 2 && regexVarMatch.Groups[2].Value != string.Empty)
                                {
                                    if (q.ParticipantResponses.Select(pr => pr.ResponseValue).Contains(regexVarMatch.Groups[2].Value))
                                        qText = qText.Replace(regexVarMatch.Value, "{0}".Replace("{0}", q.MobileResponses.First(x => x.Value == regexVarMatch.Groups[2].Value).Text));
                                    else
                                        qText = qText.Replace(regexVarMatch.Value, string.Empty);
                                }
                                else
                                {
                                    if (q.QuestionTypeId == 3 || q.QuestionTypeId == 4 || q.QuestionTypeId == 5)
                                        qText = qText.Replace(regexVarMatch.Value, "{0}".Replace("{0}", q.MobileResponses.First(x => x.Value == firstResponseVal).Text));
                                    else
                                    {
                                        if (float.TryParse(firstResponseVal, out float num))
                                            qText = qText.Replace(regexVarMatch.Value, firstResponseVal);
                                        else
                                            qText = qText.Replace(regexVarMatch.Value, "{0}".Replace("{0}", firstResponseVal));
                                    }
                                }
                            }
                            else
                                qText = qText.Replace(regexVarMatch.Value, string.Empty);
                        }
                }
            }
            // {name} is filled from the property of that name on the participant chosen in the
            // RedcapUserSelectedParticipant setting. Unknown or null properties become empty, and
            // when no participant is selected the token is left unchanged; the setting is read
            // again for each token.
            foreach (Match regexVarMatch in Regex.Matches(qText, @"\{(\w+)\}"))
            {
                if (regexVarMatch.Groups.Count > 1)
                {
                    var setting = await db.GetCoreSetting<MobileCoreSetting>(CoreSettingEnum.RedcapUserSelectedParticipant);
                    if (setting.SelectedParticipantId != null)
                    {
                        var participant = new { participant = await db.GetParticipant(setting.SelectedParticipantId.Value) };
                        // Property names are matched exactly as written in the token, letter case
                        // included, since the dictionary uses the default comparer.
                        var props = participant.participant.GetType().GetRuntimeProperties()
                        .ToDictionary(prop => prop.Name, prop => prop.GetValue(participant.participant, null));
                        if (!props.ContainsKey(regexVarMatch.Groups[1].Value) || props[regexVarMatch.Groups[1].Value] == null)
                            qText = qText.Replace(regexVarMatch.Value, string.Empty);
                        else
                            qText = qText.Replace(regexVarMatch.Value, props[regexVarMatch.Groups[1].Value].ToString());
                    }
                }
            }

            // $dateFormat(date time AM, 'fmt')$ reformats a date and time through
            // Formula.ReplaceDateFormat. Group 1 is the whole date and time text and group 7 is
            // the quoted format, passed as empty when absent, and a null result blanks the token.
            foreach (Match regexVarMatch in Regex.Matches(qText, @"\$dateFormat\(((\d+\/\d+\/\d+)?\s*(\d+:\d+:\d+)?(\s)*((A|P)M)?)\s?,\s?'(.*?)'\)\s*\$"))
            {
                if (regexVarMatch.Groups.Count > 1)
                {
                    if (regexVarMatch.Groups.Count >= 7 && regexVarMatch.Groups[7].Value != string.Empty)
                        qText = qText.Replace(regexVarMatch.Value, Formula.ReplaceDateFormat(regexVarMatch.Groups[1].Value, regexVarMatch.Groups[7].Value) ?? "");
                    else
                        qText = qText.Replace(regexVarMatch.Value, Formula.ReplaceDateFormat(regexVarMatch.Groups[1].Value, string.Empty) ?? "");
                }
            }
            return qText;
        }

        /// <summary>
        /// Resolves max(n) and min(n) across several branching logic strings and keeps only the
        /// strings that carry the winning value. Each round takes the first match in every string,
        /// and rounds repeat until no string has a match; an empty list is returned as it is.
        /// </summary>
        public static List<string> GetMinMaxVals(List<string> branchingLogicStrings)
        {
            string maxRegex = @"((max)|(min))\((\d+)\)";
            IEnumerable<(string bls, int indx, Match match)> matchedBLS = branchingLogicStrings.Select((bls, indx) => (bls, indx, Regex.Match(bls, maxRegex, RegexOptions.IgnoreCase)));
            while (matchedBLS.Any(mq => mq.match.Success))
            {
                // The function of the first matching string decides max or min for all of them.
                // Strings with no match are not carried into the next round.
                List<((string bls, int indx, Match match) mq, int val)> maxEvals = matchedBLS.Where(mq => mq.match.Success).Select(mq => (mq, int.Parse(mq.match.Groups[4].Value))).ToList();
                if (maxEvals.First().mq.match.Groups[1].Value.ToLower() == "max")
                {
                    int maxVal = maxEvals.Max(v => v.val);
                    // Regex.Escape makes the parentheses literal, and the count of 1 replaces only
                    // the first occurrence, which is the one matched. For example, ["max(3)",
                    // "max(5) and x", "max(5)"] becomes ["5 and x", "5"].
                    branchingLogicStrings = maxEvals.Where(v => v.val == maxVal).Select(v => new Regex(Regex.Escape(v.mq.match.Groups[0].Value)).Replace(v.mq.bls, maxVal.ToString(), 1)).ToList();
                }
                else if (maxEvals.First().mq.match.Groups[1].Value.ToLower() == "min")
                {
                    int minVal = maxEvals.Min(v => v.val);
                    branchingLogicStrings = maxEvals.Where(v => v.val == minVal).Select(v => new Regex(Regex.Escape(v.mq.match.Groups[0].Value)).Replace(v.mq.bls, minVal.ToString(), 1)).ToList();
                }
                matchedBLS = branchingLogicStrings.Select((bls, indx) => (bls, indx, Regex.Match(bls, maxRegex, RegexOptions.IgnoreCase)));
            }
            return branchingLogicStrings;
        }
        /// <summary>
        /// Evaluates an NCalc expression at once and returns its result as text, e.g. "2 + 3" gives
        /// "5".
        /// </summary>
        public static string CompileExpression(string expression)
        {
            var tempVarExpr = new NCalc.Expression(expression);

            return tempVarExpr.Evaluate().ToString();
        }
        /// <summary>
        /// Decides whether a question is skipped by turning its branching logic into an NCalc
        /// expression. Each field token becomes 1 or 0 for a coded check, the first answer as a
        /// number or quoted text, or '' when unanswered; e.g. an answer of 21 turns "token &gt; 17"
        /// into "21 &gt; 17".
        /// </summary>
        public static bool EvaluateBranchingLogicForSkip(List<MobileQuestion> Questions, Question question)
        {
            bool skip = false;

            string branchingLogicResponse = "1";

            branchingLogicResponse = question.BranchingLogic;

            List<string> notInResponse = new List<string>();

            var Matches = Regex.Matches(branchingLogicResponse, Formula.RedcapFieldRegex);

            foreach (Match regexVarMatch in Matches)
            {
                if (regexVarMatch.Groups.Count > 1)
                {
                    var regexQuestions = Questions.Where(x => x.RedcapFieldName == regexVarMatch.Groups[1].Value);
                    if (!regexQuestions.Any())
                    {
                        // Tokens for fields absent from Questions stay in the clause as written
                        // and are handed to ConfirmExpression below.
                        notInResponse.Add(regexVarMatch.Value);
                        continue;
                    }

                    // When several questions share the field name, the first replacement consumes
                    // every copy of the token, so the later ones change nothing.
                    foreach (var regexQuestion in regexQuestions)
                    {
                        if (regexQuestion.ParticipantResponses.Any())
                        {
                            // A coded token becomes 1 when that code is among the answers and 0
                            // otherwise.
                            if (regexVarMatch.Groups.Count > 2 && regexVarMatch.Groups[2].Value != string.Empty)
                            {
                                if (regexQuestion.ParticipantResponses.Select(pr => pr.ResponseValue).Contains(regexVarMatch.Groups[2].Value))
                                    branchingLogicResponse = branchingLogicResponse.Replace(regexVarMatch.Value, "1");
                                else
                                    branchingLogicResponse = branchingLogicResponse.Replace(regexVarMatch.Value, "0");
                            }
                            else
                            {
                                // Numbers are read and written in the invariant culture, as NCalc reads
                                // them; text is quoted with its backslashes and quotes escaped.
                                if (float.TryParse(regexQuestion.ParticipantResponses.First().ResponseValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float num))
                                    branchingLogicResponse = branchingLogicResponse.Replace(regexVarMatch.Value, num.ToString(CultureInfo.InvariantCulture));
                                else
                                    branchingLogicResponse = branchingLogicResponse.Replace(regexVarMatch.Value, $"'{regexQuestion.ParticipantResponses.First().ResponseValue.Replace("\\", "\\\\").Replace("'", "\\'")}'");
                            }
                        }
                        else
                        {
                            // An unanswered field becomes an empty text literal, so the clause
                            // still parses and compares as text.
                            branchingLogicResponse = branchingLogicResponse.Replace(regexVarMatch.Value, $"'{string.Empty}'");
                        }
                    }
                }
            }
            // clean up clause and join ors
            NCalc.Domain.LogicalExpression mq = null;
            if (notInResponse.Any())
            {
                // The clause is compiled and reshaped with the unknown tokens. A null result falls
                // back to "1", which shows the question.
                mq = Formula.ConfirmExpression(Expression.Compile(branchingLogicResponse, false), notInResponse, false);
                if (mq != null)
                    branchingLogicResponse = mq.ToString();
                else
                    branchingLogicResponse = "1";
            }

            // A blank clause also counts as shown.
            if (branchingLogicResponse.Trim() == string.Empty)
                branchingLogicResponse = "1";
                       

            // A reshaped clause is evaluated as it stands: its text form would put quotes in
            // answers back unescaped.
            var expr = mq != null ? new NCalc.Expression(mq) : new NCalc.Expression(branchingLogicResponse);

            var result = expr.Evaluate();

            // A boolean false or a numeric 0 skips the question. Any other result, such as True, 5
            // or a text value, keeps it.
            if (Boolean.TryParse(result.ToString(), out bool isTrue))
            {
                // only skip when false
                if (!isTrue)
                    skip = true;
            }
            else if (float.TryParse(result.ToString(), out float numVal))
            {
                // when response to question is numeric
                // only skip when num is 0
                if (numVal == 0)
                    skip = true;
            }

            return skip;
        }
    }
}
