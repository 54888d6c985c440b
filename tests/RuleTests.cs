using Xunit;

namespace Obsalin.Tests
{
    public class RuleTests
    {
        [Fact]
        public void PhonesFillTheFormatAndKeepOnlyTheGivenInitials()
        {
            // Spaces are dropped, and the nine digits fill the nine placeholders.
            Assert.Equal("612-345-678", StringHelper.FormatPhone("612 34 56 78", "999-999-999", ""));
            Assert.Equal("(612) 345-6789", StringHelper.FormatPhone("6123456789", "(999) 999-9999", ""));
            // Digits beyond the placeholders join the last group: six digits in "99-99" give
            // "61-2345".
            Assert.Equal("61-2345", StringHelper.FormatPhone("612345", "99-99", ""));
            // Initials are comma-separated with spaces; a number starting with any other digit
            // gives null.
            Assert.Equal("712-345", StringHelper.FormatPhone("712345", "999-999", "6, 7"));
            Assert.Null(StringHelper.FormatPhone("812345", "999-999", "6, 7"));
        }

        [Fact]
        public void TextBetweenBeforeOrAfterIsEmptyWhenAMarkIsMissing()
        {
            Assert.Equal("+34", StringHelper.GetBetween("[+34] 999", "[", "]"));
            // A missing end mark gives "", not the rest of the text.
            Assert.Equal("", StringHelper.GetBetween("[+34 999", "[", "]"));
            Assert.Equal("40.4", "40.4,-3.7".GetBefore(","));
            Assert.Equal("-3.7", "40.4,-3.7".GetAfter(","));
            Assert.Equal("", "40.4".GetAfter(","));
        }
    }
}
