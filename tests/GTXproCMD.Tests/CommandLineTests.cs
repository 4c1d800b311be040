/*
 * Checks the codes Command.Run returns for command lines that fail to parse or fail a command's
 * first check. In the first two failing rows Arguments.Parse returns -1, once for a key repeated
 * in another case and once for a second command word.
 */
using Xunit;

public class CommandLineTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(-3001, "PRINT", "-X", "a", "-x", "b")]
    [InlineData(-3001, "PRINT", "-X", "a", "SEND")]
    [InlineData(-3001, "-X", "a")]
    [InlineData(-3002, "FOO")]
    [InlineData(-3101, "PRINT", "-Q", "1")]
    [InlineData(-3501, "EXTRACT", "-Q")]
    [InlineData(-4201, "MERGE", "-Q")]
    [InlineData(-5101, "VRATING", "-Q")]
    public void ParseErrorsAndFirstChecks(int code, params string[] args)
    {
        Assert.Equal(code, new Command().Run(args));
    }
}
