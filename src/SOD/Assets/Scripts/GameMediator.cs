using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameMediator : Mediator
{
	public GameMediator() : base("GameMediator", GameObject.Find("UI Root"))
	{
	}

	public override string[] ListNotificationInterests()
	{
		return new string[0];
	}

	public override void HandleNotification(INotification notification)
	{
	}
}
