namespace MELTENEXMenu {
	/// <summary>
	/// The menus, in the order of <see cref="MenuManager.menus"/>.
	/// </summary>
	public enum MenuLabel {
		Game,
		Empty,
		Epilogue
	}
}
