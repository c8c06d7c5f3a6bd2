/*
 * Sits on each pickup prefab. When the runner touches the pickup, playerCollision hands itself to
 * OnCollision, which calls the one effect that this prefab is set to.
 */
using UnityEngine;

public class powerUp : MonoBehaviour
{
	public enum PowerUpType
	{
		Vacuum,
		Life,
		BabyCart,
		Clock,
		PiggyBank,
		FlyingDisk,
		Toy
	}

	public PowerUpType type;

	public void OnCollision(playerCollision player)
	{
		switch (type)
		{
		case PowerUpType.Vacuum: player.Vacuum(); break;
		case PowerUpType.Life: player.Life(); break;
		case PowerUpType.BabyCart: player.BabyCart(); break;
		case PowerUpType.Clock: player.Clock(); break;
		case PowerUpType.PiggyBank: player.PiggyBank(); break;
		case PowerUpType.FlyingDisk: player.FlyingDisk(); break;
		case PowerUpType.Toy: player.Toy(); break;
		}
	}
}
