using UnityEngine;

namespace MELTENEXMenu {
	/// <summary>
	/// Shows one menu at a time.
	/// </summary>
	public class MenuManager : MonoBehaviour {
		static MenuManager instance;
		/// <summary>
		/// One object for each <see cref="MenuLabel"/>, in its order.
		/// </summary>
		public GameObject[] menus;

		void Awake() {
			instance = this;
		}

		/// <summary>
		/// Shows the menu of that label and hides the rest. The menus have no animation, so
		/// animate changes nothing.
		/// </summary>
		public static void ChangeMenu(MenuLabel label, bool animate) {
			for (int i = 0; i < instance.menus.Length; i++)
				instance.menus[i].SetActive(i == (int)label);
		}
	}
}
