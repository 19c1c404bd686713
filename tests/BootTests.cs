using Xunit;

public class BootTests {
	[Fact]
	public void BootShowsTheIntroWithTheGoogleStore() {
		World.Start();
		Assert.Equal(RootLoader.StoreType.Google, RootLoader.getStore);
		Assert.True(RootLoader.isFinished);
		Assert.True(RootLoader.self.sub_google.activeSelf);
		Assert.Equal("moo_intro", MooManager.self.getCurrentMenuName());
		string s = World.Do("show");
		Assert.Contains("[play]", s);
		// the intro's top banner (World.Start re-shows an intro that is up, which hides it)
		Assert.Contains("ads: banner shown TopCenter", World.Do("click play\nclick back\nshow"));
		Assert.Equal(Persistent.shadowsEnabled, Persistent.self.light_shadow.activeSelf);
		Assert.Equal(Persistent.transparentWaterEnabled, Persistent.self.water_trans.activeSelf);
	}
}
