using System.Collections.Generic;

namespace DalviDex.Logic.ViewModels.Domain
{
    /// <summary>
    /// This class keep an stickers by page
    /// </summary>
    public class StickersByPageViewModel
    {
        public List<StickerViewModel> Stickers { get; set; }

        public StickersByPageViewModel()
        {
            // Starts with an empty list so callers can add stickers without a null check.
            Stickers = new List<StickerViewModel>();
        }
    }

    /// <summary>
    /// This class keep an sticker
    /// </summary>
    public class StickerViewModel
    {
        public string Image { get; set; }

        public string Description { get; set; }

        public bool IsVisibleSticker { get; set; }
    }
}
