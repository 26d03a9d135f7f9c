using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

// what both scenes answer: the guide hand, loading a level, and the one sound player
public abstract class SceneMediator : Mediator
{
	protected Transform root;

	protected SceneMediator(string name) : base(name, GameObject.Find("UI Root"))
	{
		root = ((GameObject)ViewComponent).transform;
	}

	// a screen under the UI root, named after its script
	protected T Get<T>(string name = null) where T : Component
	{
		return root.Find(name ?? typeof(T).Name).GetComponent<T>();
	}

	public override void OnRegister()
	{
		Facade.Instance.RegisterMediator(SoundMediator.Instance);
	}

	public override string[] ListNotificationInterests()
	{
		return new string[] { Notifications.SHOW_HAND, Notifications.HIDE_HAND, Notifications.LOAD_GAME };
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case Notifications.SHOW_HAND:
			Get<HandDlg>().Show((int)notification.Body);
			break;
		case Notifications.HIDE_HAND:
			Get<HandDlg>().Hide();
			break;
		case Notifications.LOAD_GAME:
			Get<Loading>().Load((string)notification.Body);
			break;
		}
	}
}
