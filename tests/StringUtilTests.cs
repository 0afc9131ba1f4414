using ALLATRO.COMP;
using Xunit;

namespace ALLATRO.Tests
{
    public class StringUtilTests
    {
        [Fact]
        public void InputTextTrimsCutsThenDoublesQuotes()
        {
            Assert.Equal("it''s", StringUtil.InputText("  it's long ", 4));
            Assert.Equal("abc''", StringUtil.InputText("abc'def", 4));
            Assert.Equal("", StringUtil.InputText(null, 10));
        }

        [Fact]
        public void EncryptPasswordGivesTheMd5Hex()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", StringUtil.EncryptPassword("abc", "MD5").ToUpperInvariant());
        }

        [Fact]
        public void UnCheckStrGivesBackQuotes()
        {
            Assert.Equal("it's \"so\"", StringUtil.UnCheckStr("it&#39;s &#34;so&#34;"));
            Assert.Equal("", StringUtil.UnCheckStr(null));
        }
    }
}
