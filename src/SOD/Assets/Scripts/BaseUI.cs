/*
 * A screen base that shows and hides by activating its GameObject.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
