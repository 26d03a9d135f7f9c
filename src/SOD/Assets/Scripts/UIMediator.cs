using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class UIMediator : Mediator
{
	public UIMediator() : base("UIMediator", GameObject.Find("UI Root"))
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
