using Xunit;

public class BootTests {
	[Fact]
	public void BootShowsTheIntroWithTheGoogleStore() {
		World.Start();
		Assert.Equal(RootLoader.StoreType.Google, RootLoader.getStore);
		Assert.True(RootLoader.isFinished);
		Assert.Equal("moo_intro", MooManager.self.getCurrentMenuName());
		Assert.Contains("[play]", World.Do("show"));
	}
}
