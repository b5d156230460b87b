/*
 * Checks the title screen: its image is at most half faded in at 0.4 s, nearly full at 1.2 s with
 * Title still loaded, and Main has loaded by 2.7 s.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TitleFadesInThenLoadsMain()
	{
		GUITexture image = null;
		Scene("Title", () => {
			MakeInput();
			image = Make<GUITexture>("Image");
			image.gameObject.AddComponent<Title>().ImageFaded = image;
		});
		EngineHost.Load("Title");
		EngineHost.RunFor(0.4f);
		Assert.InRange(image.color.a, 0f, 0.5f);
		EngineHost.RunFor(0.8f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.InRange(image.color.a, 0.9f, 1f);
		EngineHost.RunFor(1.5f);
		Assert.Equal("Main", Application.loadedLevelName);
	}
}
