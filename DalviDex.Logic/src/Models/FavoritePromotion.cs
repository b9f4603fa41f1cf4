/*
 * Promotion kept in a local SQLite table; Id is an auto-incremented primary key, so SQLite
 * supplies it on insert.
 */
using System;
using SQLite;

namespace DalviDex.Logic.Models
{
    public class FavoritePromotion
    {
        public FavoritePromotion()
        {
        }

        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public string Image { get; set; }
        public string PromotionId { get; set; }
        public bool IsFeatured { get; set; }
        public string ReminderId { get; set; }
        public DateTime EndDate { get; set; }
        public int Type { get; set; }
    }
}
