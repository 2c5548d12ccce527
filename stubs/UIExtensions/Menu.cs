// Stands in for the UI Extensions library's Menu / Menu<T> (menus opened on a shared stack).
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
	public abstract class Menu : MonoBehaviour
	{
		public static readonly Stack<Menu> OpenMenus = new Stack<Menu>();
	}

	public abstract class Menu<T> : Menu where T : Menu<T>
	{
		public static T Instance { get; private set; }

		protected virtual void Awake()
		{
			Instance = (T)this;
		}

		protected virtual void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		protected static void Open()
		{
			// Here a missing menu is a bare component; the library's MenuManager instantiates a
			// prefab.
			if (Instance == null)
				new GameObject(typeof(T).Name).AddComponent<T>();
			Instance.gameObject.SetActive(true);
			if (OpenMenus.Count == 0 || OpenMenus.Peek() != Instance)
				OpenMenus.Push(Instance);
		}

		protected static void Close()
		{
			if (Instance == null)
				return;
			if (OpenMenus.Count > 0 && OpenMenus.Peek() == Instance)
				OpenMenus.Pop();
			Instance.gameObject.SetActive(false);
		}
	}
}
