using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TriggerTests
{
	[Fact]
	public void LavaHurtsWhileStoodIn()
	{
		EngineHost.Reset();
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<CharacterController>();
		GameObject lava = new GameObject("Lava");
		lava.AddComponent<BoxCollider>().isTrigger = true;
		lava.AddComponent<GameHealthDecreaseTrigger>();
		GameModel.StartGame();
		EngineHost.Run(0.5f);
		Assert.Equal(0.5f, GameModel.Health, 3);
		player.transform.position = new Vector3(5f, 0f, 0f);
		EngineHost.Run(0.5f);
		Assert.Equal(0.5f, GameModel.Health, 3);
	}
}
