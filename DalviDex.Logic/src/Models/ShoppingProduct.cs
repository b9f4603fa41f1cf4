using SQLite;

namespace DalviDex.Logic.Models
{
	/// <summary>
	/// Shopping product implemented as a model
	/// </summary>
	public class ShoppingProduct
    {
		/// <summary>
		/// SQLite assigns Id on insert; leave it zero for new rows.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public string Name { get; set; }
		public string PLU { get; set; }
		public int Quantity { get; set; }
		public bool Selected { get; set; }
		/// <summary>
		/// Links the row to its list by number only; no foreign key is declared.
		/// </summary>
		public int ShoppingListId { get; set; }
    }
}
