/*
 * Checks that tuples made by Create compare by value: two equal tuples make one HashSet key, and a
 * tuple with a null string part still matches through ==, Equals and a set lookup.
 */
using System.Collections.Generic;
using Xunit;

public class TupleTests
{
	[Fact]
	public void EqualTuplesAreOneKeyAndANullPartCompares()
	{
		var keys = new HashSet<Tuple<string, int, int>> { Tuple<string, int, int>.Create("A01_1", 1, 2), Tuple<string, int, int>.Create("A01_1", 1, 2) };
		Assert.Single(keys);
		Tuple<string, int, int> unnamed = Tuple<string, int, int>.Create(null, 1, 2);
		Assert.False(unnamed.Equals(Tuple<string, int, int>.Create("A01_1", 1, 2)));
		Assert.True(unnamed == Tuple<string, int, int>.Create(null, 1, 2));
		Assert.Contains(Tuple<string, int, int>.Create(null, 1, 2), new HashSet<Tuple<string, int, int>> { unnamed });
	}
}
