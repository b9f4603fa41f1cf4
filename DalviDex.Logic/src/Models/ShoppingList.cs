using SQLite;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Shopping list implemented as a model
	/// </summary>
	public class ShoppingList
    {
		/// <summary>
		/// SQLite assigns Id on insert; leave it zero for new rows.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public string Name { get; set; }
    }
}
