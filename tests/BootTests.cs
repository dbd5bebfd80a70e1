using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	[Fact]
	public void FirstSceneLoadsTheMainMenuAndKeepsTheController()
	{
		Host.Reset();
		Controller controller = null;
		Host.RegisterScene("FirstScene", () => {
			GameObject app = new GameObject("Controller");
			controller = app.AddComponent<Controller>();
			new GameObject("FirstScene").AddComponent<FirstScene>();
		});
		Host.RegisterScene("MainMenuScene", () => new GameObject("MainMenu"));
		Host.Start("FirstScene");
		Host.Run(0.15f);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.Same(controller, Controller.SharedController());
		Assert.True(Controller.SharedController());
		Assert.Equal(480, controller.refillTime);
	}
}
