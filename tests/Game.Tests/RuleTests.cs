/*
 * Unit tests that need no scene, for angle helpers and complex products. An assembly attribute
 * runs all test classes one at a time, because they share the static engine and game state.
 */
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TrigFunctionTests
{
	[Theory]
	[InlineData(0, 0, 1)]
	[InlineData(90, 1, 0)]
	[InlineData(180, 0, -1)]
	[InlineData(270, -1, 0)]
	[InlineData(-90, -1, 0)]
	[InlineData(-450, -1, 0)]
	[InlineData(540, 0, -1)]
	public void MultiplesOfNinetyGiveExactValues(int degree, float sin, float cos)
	{
		Assert.Equal(sin, TrigFunction.Sin(degree));
		Assert.Equal(cos, TrigFunction.Cos(degree));
	}

	[Fact]
	public void OtherAnglesThrow()
	{
		// Only multiples of 90 are supported; any other angle throws.
		Assert.Throws<Exception>(() => TrigFunction.Sin(45));
		Assert.Throws<Exception>(() => TrigFunction.Cos(-30));
	}
}

public class GrComplexTests
{
	[Fact]
	public void ProductsTurnAndScale()
	{
		GrComplex turned = GrComplex.RmUnit * GrComplex.ImUnit;
		Assert.Equal((0f, 1f), (turned.r, turned.i));
		GrComplex half = GrComplex.ImUnit * GrComplex.ImUnit;
		Assert.Equal((-1f, 0f), (half.r, half.i));
		// (1+2i)(3−i) = 3 − i + 6i − 2i² = 5 + 5i.
		GrComplex product = new GrComplex(1, 2) * new GrComplex(3, -1);
		Assert.Equal((5f, 5f), (product.r, product.i));
		GrComplex scaled = 2f * new GrComplex(1, -3) * 0.5f;
		Assert.Equal((1f, -3f), (scaled.r, scaled.i));
		GrComplex negated = -new GrComplex(1, -3);
		Assert.Equal((-1f, 3f), (negated.r, negated.i));
	}
}
