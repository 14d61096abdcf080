using System.Collections.Generic;
using Xunit;

// The engine's state is static and shared, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MultiKeyDictionaryTests
{
    [Fact]
    public void ReadingAddsOnlyThroughTheIndexer()
    {
        var dict = new MultiKeyDictionary<string, int, string>();
        Assert.Empty(dict["a"]);
        Assert.True(dict.ContainsKey("a"));
        dict["a"][1] = "one";
        Assert.True(dict.ContainsKey("a", 1));
        Assert.False(dict.ContainsKey("a", 2));
        Assert.False(dict.ContainsKey("b", 1));
        Assert.False(dict.ContainsKey("b"));
    }
}
