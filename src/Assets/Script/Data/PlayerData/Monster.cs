/*
 * Declares the monster master record: id, name, attribute, an optional secondary attribute, star
 * count and rarity.
 */
namespace app.data
{
	public class Monster
	{
		public int モンスターID;
		public string 名前;
		public int 属性;
		public int? 副属性;
		public int 星;
		public string レアリティ;
	}
}
