/*
 * Checks the intro scene's timing and its Skip button by reading MenuAnimations on the MenuTank
 * object. The tank reaches its waypoint by 2.6 s and fires by 3.1 s. After the hit, the glass
 * sprites run from index 0 to 5 over about 1.3 s while the scene stays Intro.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IntroTests
{
	[Fact]
	public void TankDrivesShootsAndTheGlassCracks()
	{
		Play.Start();
		MenuAnimations ma = Play.Get<MenuAnimations>("MenuTank");
		Engine.Run(2.6f);
		Assert.True(Vector3.Distance(ma.transform.position, ma.WayPoint.position) <= 0.2f);
		Assert.False(ma.Bullet.activeSelf);
		Engine.Run(0.5f);
		Assert.True(ma.Bullet.activeSelf);
		// Frames run until the bullet goes inactive, capped at 100, and it stops at cama.
		for (int i = 0; i < 100 && ma.Bullet.activeSelf; i++) Engine.Frame();
		Assert.False(ma.Bullet.activeSelf);
		Assert.True(Vector3.Distance(ma.Bullet.transform.position, ma.cama.position) < 0.01f);
		Assert.Equal(ma.SpritesMenu[0], ma.TargetImage.sprite);
		Engine.Run(0.1f);
		Assert.Equal(ma.SpritesMenu[1], ma.TargetImage.sprite);
		Engine.Run(1.2f);
		Assert.Equal(ma.SpritesMenu[5], ma.TargetImage.sprite);
		Assert.True(ma.Logo.activeSelf);
		Assert.Equal(1f, ma.Logo.GetComponent<Image>().color.a, 1);
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	[Fact]
	public void SkipLoadsTheGameSceneWithTheSliderRising()
	{
		Play.Start();
		Engine.Run(1f);
		MenuAnimations ma = Play.Get<MenuAnimations>("MenuTank");
		Play.Click("Skip");
		// Skip jumps to the last sprite and the logo and shows both loading slider objects. The
		// slider rises each frame until Game has loaded within 0.3 s.
		Assert.True(ma.Logo.activeSelf && ma.SliderGO[0].activeSelf && ma.SliderGO[1].activeSelf);
		Assert.Equal(ma.SpritesMenu[5], ma.TargetImage.sprite);
		float before = ma.LoadSlider.value;
		Engine.Frame();
		Assert.True(ma.LoadSlider.value > before);
		Engine.Run(0.3f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}
}
