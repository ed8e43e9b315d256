using Xunit;

public class StartTests
{
	[Fact]
	public void Placeholder()
	{
		Assert.True(true);
	}
}
