/// <summary>
/// Game tuning: what each kind of bonus gives.
/// </summary>
public class Config {

	/// <summary>
	/// Kinds of bonus handed to GameManager.GiveBonus; fire is a put-out fire (Ennemi1), runner
	/// Ennemi2.
	/// </summary>
	public enum bonuses {
		relic,
		bubbleblast,
		crawler,
		bomber,
		thrower,
		spider,
		boss1,
		fire,
		runner
	}

	/// <summary>
	/// Coins dropped per kind, in the order of bonuses.
	/// </summary>
	public static readonly int[] BONUS_COINS = { 5, 3, 2, 3, 3, 3, 10, 1, 3 };

	/// <summary>
	/// Xp earned per kind, in the order of bonuses.
	/// </summary>
	public static readonly int[] BONUS_XP = { 20, 10, 5, 5, 5, 5, 50, 1, 5 };
}
