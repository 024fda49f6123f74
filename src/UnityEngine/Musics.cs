/*
 * Shared static Music instances for the menu, two in-game tracks and the shop, each built from a
 * name.
 */
namespace UnityEngine
{
	public class Musics
	{
		public static readonly Music music_menu = new Music("music_menu");
		public static readonly Music music_ingame1 = new Music("music_game");
		public static readonly Music music_ingame2 = new Music("music_game2");
		
		public static readonly Music music_shop = new Music("music_shop");
	}
}
