/*
 * Checks cNull in both directions: the values GetNull turns into DBNull when sent, and the value
 * SetNull gives each property type when its column is DBNull.
 */
using System;
using Xunit;

namespace quateBex.Tests
{
    // cNull: what the providers send for missing values, and what a DBNull column becomes in an object.
    public class NullTests
    {
        /// <summary>
        /// The members are declared out of value order, so the expected Lower (value 1) shows that
        /// SetNull does not simply take the first declared member.
        /// </summary>
        private enum Level { Middle = 2, Lower = 1, Upper = 3 }

        private class Row
        {
            public int Count { get; set; }
            public int? Optional { get; set; }
            public string Name { get; set; }
            public DateTime When { get; set; }
            public Level Level { get; set; }
            public char Initial { get; set; }
        }

        [Fact]
        public void MissingValuesAreSentAsDbNullAndRealOnesAsThey()
        {
            var day = new DateTime(2024, 9, 3);

            Assert.Equal(DBNull.Value, cNull.GetNull((int?)null));
            // cNull.NullInteger counts as missing whether it is passed as an int or boxed as an
            // object.
            Assert.Equal(DBNull.Value, cNull.GetNull(cNull.NullInteger));
            Assert.Equal(DBNull.Value, cNull.GetNull((object)cNull.NullInteger));
            // Zero is a real value and is sent as 0.
            Assert.Equal(0, cNull.GetNull((int?)0));
            Assert.Equal(7, cNull.GetNull((object)7));
            Assert.Equal(DBNull.Value, cNull.GetNull(""));
            Assert.Equal("x", cNull.GetNull("x"));
            Assert.Equal(DBNull.Value, cNull.GetNull((DateTime?)null));
            // DateTime.MinValue counts as missing, just like a null DateTime?.
            Assert.Equal(DBNull.Value, cNull.GetNull(DateTime.MinValue));
            Assert.Equal(day, cNull.GetNull((DateTime?)day));
        }

        [Fact]
        public void DbNullBecomesEachTypesNullValue()
        {
            Func<string, object> nullOf = name => cNull.SetNull(typeof(Row).GetProperty(name));

            // A non-nullable int becomes int.MinValue, while int? stays null.
            Assert.Equal(int.MinValue, nullOf("Count"));
            Assert.Null(nullOf("Optional"));
            Assert.Equal("", nullOf("Name"));
            Assert.Equal(DateTime.MinValue, nullOf("When"));
            Assert.Equal(Level.Lower, nullOf("Level"));

            // DBNull and text that is not a number both give 0.
            Assert.Equal(0, cNull.CheckNullInteger(DBNull.Value));
            Assert.Equal(0, cNull.CheckNullInteger("n/a"));
            Assert.Equal(12, cNull.CheckNullInteger("12"));
            // CheckNull on a boxed NullInteger gives the empty string.
            Assert.Equal("", cNull.CheckNull((object)cNull.NullInteger));
        }

        [Fact]
        public void CharColumnNullIsNulCharAndGroupedIntegerIsRead()
        {
            Assert.Equal('\0', cNull.SetNull(typeof(Row).GetProperty("Initial")));
            // A group separator in the text is accepted: "1,234" gives 1234.
            Assert.Equal(1234, cNull.CheckNullInteger("1,234"));
        }
    }
}
