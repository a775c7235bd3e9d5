/// <summary>
/// The ship's material for the selected sub weapon.
/// </summary>
public partial class PlayerController
{
	/// <summary>
	/// Called once in Awake with the selected sub weapon (0..17). No material, texture or table in
	/// the project is tied to a weapon, so the ship keeps the material its prefab gives it.
	/// </summary>
	private void chanage_material(int type)
	{
	}
}
