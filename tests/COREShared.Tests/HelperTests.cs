using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using COREShared.Helpers;
using Xunit;

namespace COREShared.Tests
{
    public class HelperTests
    {
        [Fact]
        public async Task FormulaFillsFieldValueAndDateDiff()
        {
            var data = new List<Formula.Datum>
            {
                new Formula.Datum { field = "mood", value = "3", timestamp = DateTime.UtcNow },
            };

            // 3 * 2 plus the 10 days between the two dates gives 16.
            var result = await Formula.EvaluateFormula(data, "[mood] * 2 + datediff('2020-01-01', '2020-01-11', 'd', 'ymd')");

            Assert.Equal(new List<string> { "16" }, result);

            // A text answer with a quote is read as text.
            data.Add(new Formula.Datum { field = "note", value = "don't know", timestamp = DateTime.UtcNow });
            Assert.Equal(new List<string> { "True" }, await Formula.EvaluateFormula(data, "[note] != ''"));

            // max and min of several answers take the one largest and smallest.
            data.Add(new Formula.Datum { field = "pain", value = "3", timestamp = DateTime.UtcNow.AddHours(-1) });
            data.Add(new Formula.Datum { field = "pain", value = "7", timestamp = DateTime.UtcNow });
            // 7 - 3 = 4, so each function takes one value over all answers to the field.
            Assert.Equal(new List<string> { "4" }, await Formula.EvaluateFormula(data, "max([pain]) - min([pain])"));

            // An answered date that is empty gives no result, as a missing answer does.
            data.Add(new Formula.Datum { field = "dob", value = "", timestamp = DateTime.UtcNow });
            Assert.Empty(await Formula.EvaluateFormula(data, "datediff([dob], '2020-01-01', 'd', 'ymd') > 3"));
        }

        [Fact]
        public void DSTSafeDateAddKeepsTheLocalHourAcrossADaylightSavingChange()
        {
            var zone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            // Local time follows TZ on this host, so DSTSafeDateAdd works in New York time.
            // ClearCachedData drops the cached local zone so the new value is read.
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 9:00 local on the Saturday before the March 2021 change, 9:00 local a week later.
                var start = new DateTime(2021, 3, 13, 14, 0, 0, DateTimeKind.Utc);

                var added = start.DSTSafeDateAdd(7);

                Assert.Equal(9, TimeZoneInfo.ConvertTimeFromUtc(added, zone).Hour);
                Assert.Equal(new DateTime(2021, 3, 20, 13, 0, 0, DateTimeKind.Utc), added);
            }
            finally
            {
                // Restores the host's zone so later tests do not run in New York time.
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }
        }

        /// <summary>
        /// Both 5 and 10 count as met; a value that is not a number is never met.
        /// </summary>
        [Theory]
        [InlineData("5", true)]
        [InlineData("10", true)]
        [InlineData("4.99", false)]
        [InlineData("10.01", false)]
        [InlineData("many", false)]
        public void MetGoalIncludesItsBounds(string value, bool met)
        {
            Assert.Equal(met, GoalHelper.MetGoal(value, 5, 10));
        }
    }
}
